using System.IO;

namespace Arkanoid
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public class Crypter
	{
		public static TextWriter GetEncryptingTextWriter(string path, bool b) { return null; }
		public static TextReader GetDecryptingTextReader(string path, bool b) { return null; }
		public static byte[] GetEncryptedArray(string s) { return null; }
		public static string GetDecryptedString(byte[] data) { return null; }
	}
}
