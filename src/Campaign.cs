namespace Arkanoid
{
	/// <summary>
	/// SKELETON: a campaign
	/// </summary>
	public class Campaign
	{
		public string Name;
		public byte CampaignVersion;
		public static Campaign LoadFromFile(string path) { return null; }
		public Level this[int index] { get { return null; } }
		public int LevelCount { get { return 0; } }
	}
}
