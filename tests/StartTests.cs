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
            // The view is as wide as the scene's target width, 360 pixels at 100 a unit, on a tall screen.
            dynamic camera = game.Static("UnityEngine.Camera", "main");
            Assert.Equal(3.6f, (float)(2 * camera.orthographicSize * camera.aspect), 3);
        }
    }
}
