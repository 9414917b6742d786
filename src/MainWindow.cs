using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// The main window: the OpenGL panel with the game, and a menu that opens the campaign picker
	/// </summary>
	public class Arkanoid : Form
	{
		public OGLPanel OGLPanel;

		public Arkanoid()
		{
			Text = "Arkanoid";
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			Menu = new MainMenu(new MenuItem[] { new MenuItem("&Campaigns and Highscores...", new EventHandler(OnHighscores)) });
			ClientSize = new Size(Globals.GameFieldSize[0] + Globals.InfoFieldWidth, Globals.InfoFieldHight);
			OGLPanel = new OGLPanel();
			OGLPanel.Dock = DockStyle.Fill;
			Controls.Add(OGLPanel);
		}

		/// <summary>
		/// Lets the player pick a campaign first; the game starts with it, or the window closes without one
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Campaign campaign = ChooseCampaign();
			if (campaign == null)
			{
				Close();
				return;
			}
			OGLPanel.Start(campaign);
		}

		/// <summary>
		/// Shows the Highscores form; "Play Now!" gives the campaign selected in it, else null
		/// </summary>
		private Campaign ChooseCampaign()
		{
			Highscores picker = new Highscores();
			if (picker.ShowDialog(this) != DialogResult.OK || picker.cbCampaigns.SelectedItem == null)
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(Globals.CampaignsBasePath, "*.xml"))
			{
				Campaign campaign = Campaign.LoadFromFile(file);
				if (campaign.Name == picker.cbCampaigns.SelectedItem.ToString())
				{
					return campaign;
				}
			}
			return null;
		}

		/// <summary>
		/// Pauses the game while the picker is open; a campaign chosen there replaces the current one
		/// </summary>
		private void OnHighscores(object sender, EventArgs e)
		{
			Globals.GameInstance.Pause = true;
			if (OGLPanel.CurserCaptured)
			{
				OGLPanel.FreeCursorFromPanel();
			}
			Campaign campaign = ChooseCampaign();
			if (campaign != null)
			{
				Globals.GameInstance.CurrentCampaign = campaign;
				Globals.GameInstance.Restart();
			}
			// The time the picker was open is read away, so that it is not played as one frame
			double pausedSeconds = Globals.Timer.GetElapsedSeconds;
			Globals.GameInstance.Pause = false;
		}
	}
}
