/*
 * Runs the highscore and campaign web services against a local Python server, started from
 * server.py on port 8732, whose data folder holds campaign Camp, version 2. Each test gets a fresh
 * temporary folder with server and game subfolders, and the game's campaign path points at the
 * game subfolder until Dispose restores it. Dispose also deletes that folder and config.xml and
 * kills the server. Dialogs are driven by invoking private handlers and reading private fields
 * through TestGame.Get, and modal forms are answered from Application.Idle.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Arkanoid.Tests
{
	/// <summary>
	/// The online parts against the stand-in server (stubs/server.py), which knows campaign Camp version 2
	/// </summary>
	public class OnlineTests : IDisposable
	{
		string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Process mServer;
		Highscores mShown;
		string mCampaigns;

		public OnlineTests()
		{
			TestGame.Start();
			mCampaigns = Globals.CampaignsBasePath;
			Globals.MainWindowInstance = new Arkanoid();
			Directory.CreateDirectory(mDir + "/server");
			Directory.CreateDirectory(mDir + "/game");
			WriteCampaign("server", "Camp", 2);
			Globals.CampaignsBasePath = mDir + "/game/";
		}

		public void Dispose()
		{
			Globals.CampaignsBasePath = mCampaigns;
			Directory.Delete(mDir, true);
			File.Delete(Application.StartupPath + "/config.xml");
			if (mServer != null)
				mServer.Kill();
		}

		void WriteCampaign(string dir, string name, int version)
		{
			File.WriteAllText(mDir + "/" + dir + "/c.xml", "<Campaign><Name>" + name + "</Name><CampaignVersion>" + version + "</CampaignVersion></Campaign>");
		}

		void StartServer()
		{
			// The server receives the port and its data folder as arguments. The loop polls that
			// port every 50 ms, and the exception filter lets the 101st failed connection escape,
			// so a server that never listens fails the test after about five seconds.
			mServer = Process.Start("python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.py") + " 8732 " + mDir + "/server");
			for (int i = 0; ; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", 8732).Close();
					return;
				}
				catch (SocketException) when (i < 100)
				{
					Thread.Sleep(50);
				}
			}
		}

		/// <summary>
		/// Pumps messages until the form's fetch has ended (its worker thread waits on Invoke, and a
		/// waiting thread would keep the test run from ending)
		/// </summary>
		static void WaitForFetch(Highscores form)
		{
			// Ends when cbCampaigns becomes enabled, the sign that the fetch has finished, or
			// after 2000 rounds of about 10 ms, roughly 20 s.
			for (int i = 0; i < 2000 && !form.cbCampaigns.Enabled; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		[Fact]
		public void SubmittedScoreIsRankedAndSelected()
		{
			WriteCampaign("game", "Camp", 2);
			StartServer();
			HighscoreWS.HighscoreWS ws = new HighscoreWS.HighscoreWS();
			// Two scores are stored before the dialog's, so 500 must be ranked between 900 and
			// 100.
			ws.SubmitHighscore("Camp", 2, "", "Ann", "a", 900);
			ws.SubmitHighscore("Camp", 2, "", "Zed", "z", 100);
			SubmitScore dialog = new SubmitScore(500, new Campaign { Name = "Camp", CampaignVersion = 2 });
			TextBox name = (TextBox)TestGame.Get(dialog, "tbName");
			((TextBox)TestGame.Get(dialog, "tbPassword")).Text = "b";
			MethodInfo submit = typeof(SubmitScore).GetMethod("btnSubmit_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			// Runs in the modal loop of SubmitScore's Highscores: keeps and closes it once fetched
			EventHandler closeFetched = TestGame.Answer<Highscores>(form => form.cbCampaigns.Enabled, form =>
			{
				// The form is kept so its table and grid can be checked after the dialog has
				// returned.
				mShown = form;
				form.Close();
			});
			Application.Idle += closeFetched;
			try
			{
				// Another player's name: refused, and the dialog stays for another name
				name.Text = "Ann";
				// The handler is private, so it is invoked by reflection with a null sender and
				// null arguments.
				submit.Invoke(dialog, new object[] { null, null });
				Assert.Equal("This name belongs to another player, or the password is wrong!", ((Label)TestGame.Get(dialog, "lblResult")).Text);
				// A null mShown shows that the refusal opened no highscore table.
				Assert.Null(mShown);
				name.Text = "Me";
				submit.Invoke(dialog, new object[] { null, null });
			}
			finally
			{
				Application.Idle -= closeFetched;
				// A copy of OpenForms is iterated because forms may close while messages are
				// pumped. Any highscore table still fetching is waited for even when an assert
				// above has failed.
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					if (form is Highscores)
						WaitForFetch((Highscores)form);
			}
			string table = "";
			foreach (DataRow row in ((DataTable)TestGame.Get(mShown, "ScoreTable")).Rows)
				table += row[0] + " " + row[1] + ",";
			// Each row holds rank and name. The submitted score ranks second, and grid row 1, the
			// one that was just submitted, must be selected.
			Assert.Equal("1. Ann,2. Me,3. Zed,", table);
			Assert.True(((DataGrid)TestGame.Get(mShown, "dgHighscores")).IsSelected(1));
		}

		[Theory]
		[InlineData("Camp", 2, true, null)]
		[InlineData("Other", 2, true, "This campaign is not listed on the server!")]
		[InlineData("Camp", 1, true, "Your version of this campaign is outdated! Please update it, to view Highscores!")]
		[InlineData("Camp", 2, false, "Error connecting to global Highscores!")]
		public void HighscoresShowTheTableOrTellWhatWentWrong(string name, int version, bool serverUp, string text)
		{
			WriteCampaign("game", name, version);
			if (serverUp)
			{
				StartServer();
				new HighscoreWS.HighscoreWS().SubmitHighscore("Camp", 2, "", "Ann", "a", 900);
			}
			// Only the case with a known campaign, its current version and a running server yields
			// one row and a hidden label. The other cases show the label's message and an empty
			// table.
			Highscores form = new Highscores();
			// The table is bound to the grid: its rows come on the form's thread
			DataTable table = (DataTable)TestGame.Get(form, "ScoreTable");
			int thread = Thread.CurrentThread.ManagedThreadId, elsewhere = 0;
			// Counts row changes raised on any thread other than the test's; the assertion below
			// requires the count to be zero.
			table.RowChanged += (sender, e) => elsewhere += Thread.CurrentThread.ManagedThreadId == thread ? 0 : 1;
			try
			{
				form.Show();
			}
			finally
			{
				WaitForFetch(form);
			}
			Label label = (Label)TestGame.Get(form, "lblConnecting");
			Assert.Equal(text == null ? 1 : 0, table.Rows.Count);
			Assert.Equal(0, elsewhere);
			Assert.Equal(text != null, label.Visible);
			if (text != null)
				Assert.Equal(text, label.Text);
			form.Close();
			// A fetch that ends after its form has closed ends quietly: its worker thread has no handler
			typeof(Highscores).GetMethod("GetCampaignData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
		}

		[Fact]
		public void ConfigKeepsPasswordHidden()
		{
			// Save writes config.xml next to the application. The file must contain neither the
			// plain password nor the word Config, yet Load must still return the password.
			Config config = new Config();
			config.UserPasswordPlain = "Secret42";
			config.Save();
			string file = File.ReadAllText(Application.StartupPath + "/config.xml");
			Assert.DoesNotContain("Secret42", file);
			Assert.DoesNotContain("Config", file);
			Assert.Equal("Secret42", Config.Load().UserPasswordPlain);
		}

		[Fact]
		public void SubmittedCampaignIsListedAndServed()
		{
			StartServer();
			CampaignWS.CampaignWS ws = new CampaignWS.CampaignWS();
			byte[] data = Encoding.UTF8.GetBytes("<Campaign><Name>New</Name><CampaignVersion>1</CampaignVersion></Campaign>");
			object[] levels = { "Level1" };
			// The campaign's bytes are sent with their MD5 hash and a level list passed by ref.
			// The campaign must then appear in the server's list and come back byte for byte.
			Assert.Equal(CampaignWS.ReturnCode.OK, ws.SubmitCampaign("New", 1, ref levels, data, MD5.Create().ComputeHash(data), "", "Me", "m"));
			Assert.Contains(ws.GetCampaignListOnServer(), c => c.CampaignName == "New" && c.CampaignVersion == 1);
			Assert.Equal(data, ws.GetCampaignData("New", 1));
		}
	}
}
