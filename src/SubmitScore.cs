/*
 * Shows the final score in a fixed dialog filled with the saved user name and password. On Submit
 * it stores what the player typed into the config, sends the score with the campaign's name and
 * version to the highscore web service, and reports the outcome in one label. A failed call or one
 * of three refusal codes leaves the dialog open with the reason. Any other code counts as
 * submitted: the campaign's highscore table opens as a child dialog, and this dialog closes once
 * that table is dismissed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Arkanoid {
    /// <summary>
    /// Dialog at the end of a game: submits the score to the global highscores and shows them
    /// </summary>
    public class SubmitScore: Form {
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

        /// <summary>
        /// The points and campaign are kept for btnSubmit_Click. The text boxes are filled only
        /// after InitializeComponent has created them.
        /// </summary>
        public SubmitScore(int points, Campaign campaign) {
            mPoints = points;
            mCampaign = campaign;
            InitializeComponent();
            lblPoints.Text = "You scored " + points + " points!";
            tbName.Text = Globals.Config.UserName;
            tbPassword.Text = Globals.Config.UserPasswordPlain;
        }

        #region Windows Form Designer

        private void InitializeComponent() {
            this.lblPoints = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPoints
            // 
            this.lblPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblPoints.Location = new System.Drawing.Point(12, 12);
            this.lblPoints.Size = new System.Drawing.Size(296, 24);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 48);
            this.lblName.Size = new System.Drawing.Size(80, 20);
            this.lblName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(96, 46);
            this.tbName.Size = new System.Drawing.Size(212, 20);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(12, 76);
            this.lblPassword.Size = new System.Drawing.Size(80, 20);
            this.lblPassword.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(96, 74);
            this.tbPassword.Size = new System.Drawing.Size(212, 20);
            this.tbPassword.PasswordChar = '*';
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(12, 104);
            this.lblResult.Size = new System.Drawing.Size(296, 36);
            this.lblResult.Text = "Submit your score to the global highscores?";
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(152, 148);
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(233, 148);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            // 
            // SubmitScore
            // 
            this.AcceptButton = this.btnSubmit;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(320, 183);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblPoints,
            this.lblName,
            this.tbName,
            this.lblPassword,
            this.tbPassword,
            this.lblResult,
            this.btnSubmit,
            this.btnClose});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Game Over";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Name and password are saved before the call, so they persist even when the submission
        /// fails.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e) {
            Globals.Config.UserName = tbName.Text;
            Globals.Config.UserPasswordPlain = tbPassword.Text;
            Globals.Config.Save();
            // The wait cursor is reset in the finally block on every path, the early return
            // included.
            Cursor = Cursors.WaitCursor;
            HighscoreWS.ReturnCode code;
            try {
                HighscoreWS.HighscoreWS ws = new HighscoreWS.HighscoreWS();
                ws.Timeout = Globals.Config.WebServiceTimeout;
                code = ws.SubmitHighscore(mCampaign.Name, mCampaign.CampaignVersion, "YOUR_HIGHSCORE_SERVICE_KEY", tbName.Text, tbPassword.Text, mPoints);
            } catch (Exception) {
                lblResult.Text = "Error connecting to global Highscores!";
                return;
            } finally {
                Cursor = Cursors.Default;
            }
            // On a refusal the dialog stays open, so the player can mend the name or password or close
            switch (code) {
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
            // ShowDialog blocks until the table is closed, and only then does this dialog close.
            lblResult.Text = "Your score has been submitted.";
            new Highscores(mCampaign.Name).ShowDialog(this);
            Close();
        }
    }
}
