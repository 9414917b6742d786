/*
 * Checks three media paths after TestGame.Start: a skin built from a folder that holds only its
 * bottom texture, the particle manager's handling of a ring's lifetime and of disabled effects,
 * and the list of sound names, each of which is then played.
 */
using System.IO;
using Arkanoid.ParticleSystem;
using Xunit;

namespace Arkanoid.Tests
{
	public class MediaTests
	{
		[Fact]
		public void SkinFallsBackForMissingTextures()
		{
			TestGame.Start();
			string dir = Path.Combine(Path.GetTempPath(), "ArkanoidSkin");
			Directory.CreateDirectory(dir);
			File.Copy(Globals.SkinBasePath + "Default/GameFieldBottom.jpg", dir + "/GameFieldBottom.jpg", true);
			Skin skin = new Skin(dir);
			Directory.Delete(dir, true);

			// The folder is deleted before these asserts, so the skin's textures must already be
			// loaded by its constructor.
			Assert.NotEqual(-1, skin[Skin.SkinSide.GameFieldBottom]);
			Assert.Equal(skin[Skin.SkinSide.GameFieldBottom], skin[Skin.SkinSide.GameFieldTop]);
			Assert.Equal(-1, skin[Skin.SkinSide.GameFieldLeft]);
		}

		[Fact]
		public void RingIsDroppedWhenOver()
		{
			TestGame.Start();
			ParticleSystemManager manager = ParticleSystemManager.Instance;
			System.Collections.ICollection systems = (System.Collections.ICollection)TestGame.Get(manager, "mSystems");
			// A long update first drops any rings left from earlier tests, so the counts below
			// start at zero.
			manager.Update(10);
			ExpandingRingEmitter ring = new ExpandingRingEmitter();
			ring.spawn(new Vector3(300, 20, 50), 0.7f, 3, 150, -1);

			Globals.Config.ParticleEffectsEnabled = false;
			manager.AddOneTimeParticleSystem(ring);
			Globals.Config.ParticleEffectsEnabled = true;
			Assert.Empty(systems);

			manager.AddOneTimeParticleSystem(ring);
			// The ring lives 0.7 s. After 0.5 s it is still aging; after 0.8 s in total its Update
			// returns false and the manager removes it.
			manager.Update(0.5);
			Assert.Single(systems);
			manager.Update(0.3);
			Assert.Empty(systems);
		}

		[Fact]
		public void SoundNamesAreNoneAndTheShippedSoundsInOrderAndEachPlays()
		{
			TestGame.Start();
			string[] names = Globals.Sounds.GetAllSoundNames();
			Assert.Equal(new string[] { "ball_lost", "collect_powerup1", "game_over", "level_start", "metal_bounce4", "metal_bounce5", "None" }, names);
			foreach (string name in names)
			{
				Globals.Sounds.Play(name);
			}
		}
	}
}
