namespace Arkanoid.CampaignWS
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public enum ReturnCode { OK };
}
