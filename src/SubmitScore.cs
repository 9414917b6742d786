using System;
using System.Drawing;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Dialog at the end of a game: submits the score to the global highscores and shows them
	/// </summary>
	public class SubmitScore : Form
	{
		private Label lblPoints;
		private Label lblName;
		private TextBox tbName;
		private Label lblPassword;
		private TextBox tbPassword;
		private Label lblResult;
		private Button btnSubmit;
		private Button btnClose;
		private int mPoints;
		private Campaign mCampaign;

		public SubmitScore(int points, Campaign campaign)
		{
			mPoints = points;
			mCampaign = campaign;
			InitializeComponent();
			lblPoints.Text = "You scored " + points + " points!";
			tbName.Text = Globals.Config.UserName;
			tbPassword.Text = Globals.Config.UserPasswordPlain;
		}

		private void InitializeComponent()
		{
			this.lblPoints = new Label();
			this.lblName = new Label();
			this.tbName = new TextBox();
			this.lblPassword = new Label();
			this.tbPassword = new TextBox();
			this.lblResult = new Label();
			this.btnSubmit = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.lblPoints.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblPoints.Location = new Point(12, 12);
			this.lblPoints.Size = new Size(296, 24);
			this.lblName.Location = new Point(12, 48);
			this.lblName.Size = new Size(80, 20);
			this.lblName.Text = "Name:";
			this.tbName.Location = new Point(96, 46);
			this.tbName.Size = new Size(212, 20);
			this.lblPassword.Location = new Point(12, 76);
			this.lblPassword.Size = new Size(80, 20);
			this.lblPassword.Text = "Password:";
			this.tbPassword.Location = new Point(96, 74);
			this.tbPassword.Size = new Size(212, 20);
			this.tbPassword.PasswordChar = '*';
			this.lblResult.Location = new Point(12, 104);
			this.lblResult.Size = new Size(296, 36);
			this.lblResult.Text = "Submit your score to the global highscores?";
			this.btnSubmit.Location = new Point(152, 148);
			this.btnSubmit.Size = new Size(75, 23);
			this.btnSubmit.Text = "Submit";
			this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(233, 148);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.Text = "Close";
			this.AcceptButton = this.btnSubmit;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(320, 183);
			this.Controls.AddRange(new Control[] { lblPoints, lblName, tbName, lblPassword, tbPassword, lblResult, btnSubmit, btnClose });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Game Over";
			this.ResumeLayout(false);
		}

		private void btnSubmit_Click(object sender, EventArgs e)
		{
			Globals.Config.UserName = tbName.Text;
			Globals.Config.UserPasswordPlain = tbPassword.Text;
			Globals.Config.Save();
			Cursor = Cursors.WaitCursor;
			HighscoreWS.ReturnCode code;
			try
			{
				HighscoreWS.HighscoreWS ws = new HighscoreWS.HighscoreWS();
				ws.Timeout = Globals.Config.WebServiceTimeout;
				code = ws.SubmitHighscore(mCampaign.Name, mCampaign.CampaignVersion, "YOUR_HIGHSCORE_SERVICE_KEY", tbName.Text, tbPassword.Text, mPoints);
			}
			catch (Exception)
			{
				lblResult.Text = "Error connecting to global Highscores!";
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			// On a refusal the dialog stays open, so the player can mend the name or password or close
			switch (code)
			{
				case HighscoreWS.ReturnCode.UnknownCampaign:
					lblResult.Text = "This campaign is not listed on the server!";
					return;
				case HighscoreWS.ReturnCode.OldVersion:
					lblResult.Text = "Your version of this campaign is outdated! Please update it, to submit scores!";
					return;
				case HighscoreWS.ReturnCode.WrongPassword:
					lblResult.Text = "This name belongs to another player, or the password is wrong!";
					return;
			}
			lblResult.Text = "Your score has been submitted.";
			new Highscores(mCampaign.Name).ShowDialog(this);
			Close();
		}
	}
}
