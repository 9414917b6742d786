using System.Xml.Serialization;

namespace Arkanoid.CampaignWS
{
	/// <summary>
	/// Answer of the campaign service to a submitted campaign
	/// </summary>
	[XmlType(Namespace = "http://games.example/Arkanoid/")]
	public enum ReturnCode
	{
		OK,
		OldVersion,
		WrongPassword,
		CorruptData
	}
}
