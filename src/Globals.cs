/*
 * Holds process-wide static state that the whole game reads: constants, asset base paths and
 * shared manager instances. Config is read when the class is first used, so Config.Load runs
 * before anything else touches it and falls back to defaults if reading fails.
 */
using System.Windows.Forms;

namespace Arkanoid
{
	public class Globals
	{
		public const string ApplicationBuildNumber = "2005.04.0002";
		public const string ApplicationName = "EvraRel.Arkanoid";
		public const string ApplicationVersion = "1.2.0.0";

		public static string TexBasePath;
		public static string SoundBasePath;
		public static string MusicBasePath;
		public static string SkinBasePath;
		public static string ModelBasePath;
		public static string LevelsBasePath;
		public static string BlockTypesBasePath;
		public static string CampaignsBasePath;
		public static string ParticlesBasePath;

		public const int InfoFieldWidth = 200;
		public const int InfoFieldHight = 600;
		public const int FontListBase = 1000;
		public const int Font2DHeight = 10;
		/// <summary>
		/// Starting spare-ball count; GameInstance resets mBallsTillDeath to this on init and on
		/// restart.
		/// </summary>
		public const int BallsOnStart = 3;
		public static readonly int[] GameFieldSize={600,600,100};

		public static HiPerfTimer Timer = new HiPerfTimer();
		/// <summary>
		/// GameInstance.GameInit sets this from the viewport size for mouse picking; it stays zero
		/// until then.
		/// </summary>
		public static int OGLPanelHeight = 0;
		public static int OGLPanelWidth = 0;
		public static Config Config = Config.Load();

		public static Arkanoid MainWindowInstance;
		public static Sounds Sounds;
		public static Textures Textures;
		public static Models Models;
		public static BlockTypes BlockTypes;
		public static Skins Skins;
		public static GameInstance GameInstance;
		public static Music Music;
	}
}
