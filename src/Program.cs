using System;
using System.Windows.Forms;
using Tao.OpenAl;

namespace Arkanoid
{
	/// <summary>
	/// Start of the game
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			InitGlobals(Application.StartupPath + "/data/");
			Globals.Music.Play();
			Globals.MainWindowInstance = new Arkanoid();
			Application.Run(Globals.MainWindowInstance);
			Alut.alutExit();
		}

		/// <summary>
		/// Sets the data folders, opens OpenAL and creates the objects that Globals holds
		/// </summary>
		/// <param name="dataPath">Folder of the game's data, ending in a separator</param>
		public static void InitGlobals(string dataPath)
		{
			Globals.TexBasePath = dataPath + "Textures/";
			Globals.SoundBasePath = dataPath + "Sounds/";
			Globals.MusicBasePath = dataPath + "Music/";
			Globals.SkinBasePath = dataPath + "Skins/";
			Globals.ModelBasePath = dataPath + "Models/";
			Globals.LevelsBasePath = dataPath + "Levels/";
			Globals.BlockTypesBasePath = dataPath + "BlockTypes/";
			Globals.CampaignsBasePath = dataPath + "Campaigns/";
			Globals.ParticlesBasePath = dataPath + "Particles/";

			Alut.alutInit();
			Globals.Sounds = new Sounds();
			Globals.Music = new Music();
			Globals.Textures = new Textures();
			Globals.Models = new Models();
			Globals.BlockTypes = new BlockTypes();
			Globals.Skins = new Skins();
			Globals.GameInstance = new GameInstance();
		}
	}
}
