using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace Arkanoid
{
	/// <summary>
	/// A kind of block, read from a file in the block types folder
	/// </summary>
	public class BlockType
	{
		/// <summary>Name of its texture in Globals.Textures</summary>
		public string Texture;
		/// <summary>Hits it takes to be destroyed</summary>
		public int Hits;
		/// <summary>Points for destroying it</summary>
		public int Points;
		/// <summary>Power-up it releases, an index of Powerups.PowerupNames (0 = none)</summary>
		public int Powerup;
	}

	/// <summary>
	/// The block types, by file name without extension
	/// </summary>
	public class BlockTypes
	{
		private Hashtable mTypes = new Hashtable();

		public BlockTypes()
		{
			XmlSerializer serializer = new XmlSerializer(typeof (BlockType));
			foreach (string filename in Directory.GetFiles(Globals.BlockTypesBasePath, "*.xml"))
			{
				TextReader reader = new StreamReader(filename);
				mTypes.Add(Path.GetFileNameWithoutExtension(filename), serializer.Deserialize(reader));
				reader.Close();
			}
		}

		public BlockType this[string name]
		{
			get
			{
				return (BlockType) mTypes[name];
			}
		}
	}
}
