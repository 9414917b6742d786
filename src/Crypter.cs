using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Arkanoid
{
	/// <summary>
	/// Encrypts the configuration file and the stored password (AES with a key kept in the code)
	/// </summary>
	public class Crypter
	{
		static readonly byte[] mKey = Encoding.ASCII.GetBytes("Ark4n0id-C0nf1g-K3y-2005-3D-Game");
		static readonly byte[] mIV = Encoding.ASCII.GetBytes("Ark4n0id-IV-2005");

		/// <summary>
		/// Opens a writer that writes the file encrypted, or as plain text if plain is true
		/// </summary>
		public static TextWriter GetEncryptingTextWriter(string path, bool plain)
		{
			Stream stream = new FileStream(path, FileMode.Create);
			if (!plain)
			{
				stream = new CryptoStream(stream, CreateAlgorithm().CreateEncryptor(), CryptoStreamMode.Write);
			}
			return new StreamWriter(stream, Encoding.UTF8);
		}

		/// <summary>
		/// Opens a reader of a file written by GetEncryptingTextWriter with the same plain flag
		/// </summary>
		public static TextReader GetDecryptingTextReader(string path, bool plain)
		{
			Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			if (!plain)
			{
				stream = new CryptoStream(stream, CreateAlgorithm().CreateDecryptor(), CryptoStreamMode.Read);
			}
			return new StreamReader(stream, Encoding.UTF8);
		}

		/// <summary>
		/// Encrypts a string; null gives null
		/// </summary>
		public static byte[] GetEncryptedArray(string text)
		{
			if (text == null)
			{
				return null;
			}
			byte[] data = Encoding.UTF8.GetBytes(text);
			return CreateAlgorithm().CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}

		/// <summary>
		/// Decrypts an array made by GetEncryptedArray; null gives null
		/// </summary>
		public static string GetDecryptedString(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			return Encoding.UTF8.GetString(CreateAlgorithm().CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
		}

		static SymmetricAlgorithm CreateAlgorithm()
		{
			SymmetricAlgorithm algorithm = Rijndael.Create();
			algorithm.Key = mKey;
			algorithm.IV = mIV;
			return algorithm;
		}
	}
}
