using System.IO;
using System.Xml.Serialization;

namespace Arkanoid
{
	/// <summary>
	/// A campaign: a name, a version and the files of its levels, played in order
	/// </summary>
	public class Campaign
	{
		public string Name;
		public byte CampaignVersion;
		/// <summary>File names of the levels in Globals.LevelsBasePath</summary>
		[XmlArrayItem("Level")]
		public string[] Levels;

		public static Campaign LoadFromFile(string path)
		{
			return (Campaign) Read(typeof (Campaign), path);
		}

		/// <summary>
		/// A freshly read copy of the level with this index
		/// </summary>
		public Level this[int index]
		{
			get
			{
				Level level = (Level) Read(typeof (Level), Globals.LevelsBasePath + Levels[index]);
				level.filename = Levels[index];
				return level;
			}
		}

		public int LevelCount
		{
			get
			{
				return Levels.Length;
			}
		}

		private static object Read(System.Type type, string path)
		{
			XmlSerializer serializer = new XmlSerializer(type);
			TextReader reader = new StreamReader(path);
			object result = serializer.Deserialize(reader);
			reader.Close();
			return result;
		}
	}
}
