namespace Arkanoid.HighscoreWS
{
	public enum ReturnCode { OK, UnknownCampaign, OldVersion };
	public class HighscoreEntry { public string PlayerName; public int Score; public System.DateTime SubmitDate; }
	/// <summary>
	/// SKELETON
	/// </summary>
	public class HighscoreWS : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		public ReturnCode GetHighscores(string campaign, byte version, string key, out HighscoreEntry[] entries) { entries = null; return ReturnCode.OK; }
	}
}
