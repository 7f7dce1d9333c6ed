using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchAsksToSignInAndToRateThenLandsOnTheMainMenuWithMusic()
        {
            Game game = new Game();
            string output = game.Play("wait 2\nshow\nanswer dislikeGame\nanswer No\nwait 2\nshow");

            Assert.Contains("[dialog] Google Play Games:", output);
            Assert.Contains("[dialog] Your opinion: Do you like the game?", output);
            Assert.Contains("state: LoadingScreen_ToMainMenu", output);
            Assert.Contains("state: MainMenu\nmusic: MainTheme", output);
            Assert.Contains("text MainMenuScreen/TotalFeathers: 0", output);
        }
    }
}
