using Xunit;

namespace Arkanoid.Tests
{
	public class StartTests
	{
		[Fact]
		public void GlobalsAreBuilt()
		{
			TestGame.Start();
			Assert.NotNull(Globals.Sounds);
			Assert.True(Globals.Timer.GetElapsedSeconds > 0);
		}
	}
}
