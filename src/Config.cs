using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

using Microsoft.Win32;

using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Configuration class
	/// </summary>
	public class Config
	{
		public Config()
		{
		}

		/// <summary>
		/// Loads the configuration from the config.xml
		/// </summary>
		/// <returns>Returns the loaded configuration. If there is no config file,
		/// it returns the standard configuration</returns>
		public static Config Load()
		{
			// Any failure to read or decrypt the file, including a missing file, falls back to a
			// new default configuration.
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof (Config));
				using (TextReader reader = Crypter.GetDecryptingTextReader(Application.StartupPath + "\\config.xml", false))
				{
					Config result = (Config) serializer.Deserialize(reader);

					return result;
				}
			}
			catch
			{
				Config result = new Config();

				// Try to set the UserName to the system username

				try
				{
					// Best effort only: if the key or value is missing, the default "New Player"
					// name stays.
					using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer"))
					{
						result.mUserName = key.GetValue("Logon User Name").ToString();
					}
				}
				catch
				{
					// Just ignore
				}

				return result;
			}
		}

		/// <summary>
		/// Saves the configuration to the config.xml file
		/// </summary>
		public void Save()
		{
			// The same encrypting path Load reads from, so a saved file can be loaded again.
			XmlSerializer serializer = new XmlSerializer(typeof (Config));
			TextWriter writer = Crypter.GetEncryptingTextWriter(Application.StartupPath + "\\config.xml", false);
			serializer.Serialize(writer, this);
			writer.Close();
		}

		/// <summary>
		/// Gets or sets if particle effects are allowed
		/// </summary>
		public bool ParticleEffectsEnabled
		{
			get
			{
				return mParticleEffectsEnabled;
			}
			set
			{
				mParticleEffectsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets if OpenGL lighting may be used
		/// </summary>
		public bool OpenGLLightingEnabled
		{
			get
			{
				return mOpenGLLightingEnabled;
			}
			set
			{
				mOpenGLLightingEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum texture size
		/// </summary>
		public uint MaxTexSize
		{
			get
			{
				return mMaxTexSize;
			}
			set
			{
				mMaxTexSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the volume of sounds and music (Values: 0.0f to 1.0f)
		/// </summary>
		public float Volume
		{
			get
			{
				return mVolume;
			}
			set
			{
				mVolume = value;
			}
		}

		/// <summary>
		/// Gets or sets the webservice timeout
		/// </summary>
		public int WebServiceTimeout
		{
			get
			{
				return mWebServiceTimeout;
			}
			set
			{
				mWebServiceTimeout = value;
			}
		}

		/// <summary>
		/// Gets or sets the username
		/// </summary>
		public string UserName
		{
			get
			{
				return mUserName;
			}
			set
			{
				mUserName = value;
			}
		}

		/// <summary>
		/// Gets or sets the password as a byte array
		/// </summary>
		public byte[] UserPassword
		{
			get
			{
				return mUserPassword;
			}
			set
			{
				mUserPassword = value;
			}
		}

		/// <summary>
		/// Gets or sets the password as plain string
		/// </summary>
		[XmlIgnore]
		public string UserPasswordPlain
		{
			// Not serialized; only the encrypted byte array is written to the file.
			get
			{
				return Crypter.GetDecryptedString(mUserPassword);
			}
			set
			{
				mUserPassword = Crypter.GetEncryptedArray(value);
			}
		}

		/// <summary>
		/// Contains the password in encrypted form
		/// </summary>
		byte[] mUserPassword = null;

		bool mParticleEffectsEnabled = true;
		bool mOpenGLLightingEnabled = true;
		uint mMaxTexSize = 1024;
		float mVolume = 0.5f;
		int mWebServiceTimeout = 20000;
		string mUserName = "New Player";
	}
}
