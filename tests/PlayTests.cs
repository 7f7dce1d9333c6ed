/*
 * Plays whole games through Game.Play, feeding it scripts of presses, taps, waits and shows, then
 * checks the text snapshots each show prints along with the logged sounds, ads, analytics and
 * service lines. Each test builds a Game and plays with a fixed seed so that spawns repeat from
 * run to run, then cuts the output into snapshots with Game.Shows. Some tests set the step
 * callback, which the script's step command runs, to reach live objects through Game.Static,
 * dynamic or reflection mid-game. Distance lets snapshots of one run be compared in order, and
 * Palettes records the sky and sea look at the start of each game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Takes the digits after the GameUI/Distance text line; if a snapshot has no such line the
        /// group value is empty and int.Parse throws, failing the test.
        /// </summary>
        static int Distance(string show)
        {
            return int.Parse(Regex.Match(show, @"text GameUI/Distance: (\d+)").Groups[1].Value);
        }

        [Fact]
        public void APlayedRunClimbsJumpsOnTapCollectsFeathersFromBirdsAndEndsOnABranch()
        {
            // Four more jumps in time, then none: the run hits more birds than the pool of four.
            string output = new Game().Play(Game.ToMenu + "press MainMenuScreen Play\nshow\nwait 1\nshow\ntap\nwait 0.5\nshow\n" +
                                            "wait 4\ntap\nwait 1.783\ntap\nwait 3.033\ntap\nwait 2.633\ntap\nwait 4\nshow\n" +
                                            "press GameOverScreen Play\nwait 2\nshow", "--seed", "6");
            // Here shows[0] is the menu-to-game change, [1] a second into the climb, [2] half a
            // second after the first tap, [3] the game over and [4] the next run two seconds after
            // Play.
            string[] shows = Game.Shows(output);

            Assert.StartsWith("MainMenu_ToInGame", shows[0]);
            Assert.StartsWith("InGame\nmusic: InGameTheme", shows[1]);
            // The cat climbs on the right at x 0.45; after one tap it is at the mirrored x -0.45
            // and the same height.
            Assert.Contains("sprite Cat cat01_climb2.png at (0.45, -2.49)", shows[1]);
            Assert.Contains("sprite Cat cat01_jump3.png at (-0.45, -2.49)", shows[2]);
            Assert.Contains("sounds since last show: Jump", shows[2]);
            // Distance only grows while a run goes on, so a later snapshot of the same run must
            // show a larger number.
            Assert.True(Distance(shows[2]) > Distance(shows[1]));
            Assert.Contains("Branch(Clone) branch_", output);
            Assert.StartsWith("GameOver\n", shows[3]);
            Assert.Contains("HitBird", shows[3]);
            Assert.Contains("HitBranch, HitCat", shows[3]);
            // Hit birds fall out of view and come back from the pool.
            Assert.Contains("text GameUI/Feathers: 5", shows[3]);
            // The prefix match fixes x at 1.05 but leaves the rest of the y value free.
            Assert.Contains("sprite RightBranch(Clone) branch_right at (1.05, -2.0", shows[3]);
            // The dead cat has fallen out of view.
            Assert.DoesNotContain("sprite Cat ", shows[3]);
            Assert.True(Distance(shows[3]) > Distance(shows[2]));
            // In the next run, birds the cat hit come back where the spawner puts them (x -0.7 to 0.7).
            MatchCollection birds = Regex.Matches(shows[4], @"sprite BirdBody bird\d\d_fly\d.png at \((-?[\d.]+),");
            // Without this check, an empty match set would pass the InRange check below with
            // nothing tested.
            Assert.NotEmpty(birds);
            // InvariantCulture keeps the decimal point parsing the same on any machine locale; the
            // allowed range is 0.2 wider on each side than the spawner's.
            Assert.All(birds, bird => Assert.InRange(float.Parse(bird.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), -0.9f, 0.9f));
        }

        [Fact]
        public void RevivingTakesTenFeathersAndTheCatClimbsOnFromWhereItDied()
        {
            // The profile starts with 50 feathers, enough to pay the revive price.
            Game game = Game.WithFeathers(50);
            // One tap and then six seconds with no input lets the cat die, which brings up the
            // Revive screen; PressedYes pays for the revive and play goes on.
            string output = game.Play(Game.LaterToMenu + "press MainMenuScreen Play\nwait 1\ntap\nwait 6\nshow\npress ReviveScreen PressedYes\nwait 3\nshow\nwait 15\nshow", "--seed", "6");
            string[] shows = Game.Shows(output);

            Assert.StartsWith("Revive\n", shows[0]);
            Assert.Contains("text ReviveScreen/RevivePrice: 10", shows[0]);
            Assert.Contains("[analytics] Revived", output);
            Assert.StartsWith("InGame\n", shows[1]);
            Assert.True(Distance(shows[1]) > Distance(shows[0]));
            // The second death of the run goes straight to game over: one revive a run.
            Assert.StartsWith("GameOver\n", shows[2]);
            // 46 is the 50 held, less the 10 paid, plus 6 feathers gathered over the run.
            Assert.Contains("text GameOverScreen/TotalFeathers: 46", shows[2]);
            // The profile holds the same number as the screen, so the balance is saved and not
            // only displayed.
            Assert.Equal(46u, game.Profile("TotalFeathers"));
        }

        [Fact]
        public void DecliningTheReviveOrLettingItsCountdownRunOutEndsTheRunWithoutTakingFeathers()
        {
            Game game = Game.WithFeathers(50);
            // The first run declines with PressedNo; the second run presses nothing, and its
            // countdown runs out during the 3 s wait.
            string output = game.Play(Game.LaterToMenu + "press MainMenuScreen Play\nwait 1\ntap\nwait 6\nshow\npress ReviveScreen PressedNo\nwait 1\nshow\n" +
                                      "press GameOverScreen Play\nwait 1\ntap\nwait 4.5\nshow\nwait 3\nshow", "--seed", "6");
            string[] shows = Game.Shows(output);

            Assert.StartsWith("Revive\n", shows[0]);
            Assert.StartsWith("GameOver\n", shows[1]);
            // 53 is the 50 held plus 3 gathered, with nothing taken for the revive that was
            // offered.
            Assert.Contains("text GameOverScreen/TotalFeathers: 53", shows[1]);
            Assert.StartsWith("Revive\n", shows[2]);
            Assert.StartsWith("GameOver\n", shows[3]);
            Assert.DoesNotContain("Revived", output);
            // 55 adds the second run's 2 feathers, so the countdown path also leaves the revive
            // price unpaid.
            Assert.Equal(55u, game.Profile("TotalFeathers"));
        }

        [Fact]
        public void GameOverBanksTheRunSubmitsTheBestScoreAndOffersShareLeaderboardPlayAgainAndChangeCat()
        {
            Game game = new Game();
            // After the first game over, interstitials may show at once instead of 50 s apart.
            game.step = () =>
            {
                dynamic scene = game.Static("GameScene", "instance");
                // The member is reached through dynamic, so a renamed field only fails once the
                // step command runs.
                scene.gameOverScreen.adDisplayTime = 0.0;
            };
            string output = game.Play("wait 2\nanswer NO\nanswer Yes\nwait 2\npress MainMenuScreen Play\nwait 1\ntap\nwait 6\nshow\n" +
                                      "press GameOverScreen ShareButton\npress GameOverScreen Leaderboard\nstep\npress GameOverScreen Play\nwait 8\nshow\n" +
                                      "press GameOverScreen ChangeCat\nshow", "--seed", "6");
            string[] shows = Game.Shows(output);

            Assert.StartsWith("GameOver\n", shows[0]);
            // The first score is also the best, so both read 24, and it is that score which is
            // submitted and shared.
            Assert.Contains("text GameOverScreen/Score: 24\ntext GameOverScreen/BestScore: 24\ntext GameOverScreen/TotalFeathers: 3", shows[0]);
            Assert.Contains("[play games] score 24 submitted to LEADERBOARD_DEFAULT_ID", output);
            Assert.Contains("[share] My best score is 24!", output);
            Assert.Contains("[play games] leaderboard LEADERBOARD_DEFAULT_ID: 1. Local Player 24", output);
            // The step zeroing adDisplayTime runs only after the share and leaderboard presses, so
            // the single interstitial in the whole output must come after the share line.
            Assert.Single(Regex.Matches(output, @"\[ad\] PlayHaven Ad_Interstitial"));
            Assert.True(output.IndexOf("[ad] PlayHaven Ad_Interstitial") > output.IndexOf("[share]"));
            Assert.StartsWith("GameOver\n", shows[1]);
            // A run of 7 leaves the best at 24, and feathers grow from 3 to 4; the profile agrees
            // with the screen.
            Assert.Contains("text GameOverScreen/Score: 7\ntext GameOverScreen/BestScore: 24\ntext GameOverScreen/TotalFeathers: 4", shows[1]);
            Assert.StartsWith("CatSelect\n", shows[2]);
            Assert.Equal(4u, game.Profile("TotalFeathers"));
        }

        [Fact]
        public void AScoreOfAThousandReportsTheClimbingAchievementsUpToIt()
        {
            Game game = new Game();
            game.step = () =>
            {
                dynamic scene = game.Static("GameScene", "instance");
                object cat = scene.gameController.catController;
                // The private _runDistance field is set straight to 1000 a second into the run, so
                // the score reaches it without climbing; with no tap the cat then dies within the
                // 10 s wait.
                cat.GetType().GetField("_runDistance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cat, 1000f);
            };
            string output = game.Play("wait 2\nanswer NO\nanswer Yes\nwait 2\npress MainMenuScreen Play\nwait 1\nstep\nwait 10\nshow", "--seed", "6");

            Assert.StartsWith("GameOver\n", Game.Shows(output)[0]);
            Assert.Contains("[play games] achievement unlocked ACHIEVEMENT_GOOD_CLIMBER_ID", output);
            Assert.Contains("[play games] achievement unlocked ACHIEVEMENT_SUPER_CAT_ID", output);
            Assert.DoesNotContain("ACHIEVEMENT_MARATHON_CAT_ID", output);
        }

        [Fact]
        public void PauseStopsTheCatAndBirdsTogglesMusicAndResumesByButtonOrBackKey()
        {
            string output = new Game().Play(Game.ToMenu + "press MainMenuScreen Play\nwait 1\ntap\nwait 2.5\npress GameController PausedButtonPressed\nshow\nwait 1\nshow\n" +
                                            "press PauseScreen ToggleMusic\nshow\npress PauseScreen ToggleMusic\npress PauseScreen ResumeGame\nwait 0.5\nshow\n" +
                                            "press GameController PausedButtonPressed\nback\nwait 0.5\nshow", "--seed", "6");
            string[] shows = Game.Shows(output);

            Assert.StartsWith("Pause\n", shows[0]);
            Assert.Contains("sprite BirdBody", shows[0]);
            // A second later nothing on screen has moved and the distance is the same.
            Assert.Equal(shows[0].Substring(shows[0].IndexOf("\nbutton")), shows[1].Substring(shows[1].IndexOf("\nbutton")));
            // One toggle turns the music off; the second toggle turns it back on before the
            // resume, which the InGameTheme check in shows[3] relies on.
            Assert.Contains("music: off", shows[2]);
            Assert.Contains("button PauseScreen/Music [button_off]", shows[2]);
            Assert.StartsWith("InGame\nmusic: InGameTheme", shows[3]);
            // This is compared with shows[1], whose distance equals the paused one, so a larger
            // value shows the climb went on after the resume.
            Assert.True(Distance(shows[3]) > Distance(shows[1]));
            Assert.StartsWith("InGame\n", shows[4]);
            // Here the back key, not the resume button, ends the second pause.
            Assert.True(Distance(shows[4]) > Distance(shows[3]));
        }

        [Fact]
        public void MenusShowTheNetworkBannerOrElseTheHouseBannerThatOpensTheStoreAndTheGameShowsNone()
        {
            Game game = new Game();
            // No ad network has a banner ready any more.
            game.step = () =>
            {
                dynamic ads = game.Static("AdManager", "instance");
                // Emptying providers leaves no network banner, so later menus fall back to the
                // house banner.
                ads.providers.Clear();
            };
            // The house banner's button is hidden while the network banner shows: a press there does nothing.
            string output = game.Play(Game.ToMenu + "show\npress Banner BannerPressed\npress MainMenuScreen Play\nwait 1\nshow\nwait 10\nstep\npress GameOverScreen ChangeCat\nshow\npress Banner BannerPressed", "--seed", "6");
            string[] shows = Game.Shows(output);

            // Caching loads the banner off-screen; shown on a menu, it sits at the bottom.
            Assert.Equal(new[] { "at (-10000, -50000)", "at (center, bottom)", "hidden", "at (center, bottom)" },
                         Regex.Matches(output, @"\[ad\] AppLovin banner (hidden|at \(.*\))").Select(m => m.Groups[1].Value));
            // The banner is hidden before the InGame state line, so no banner shows during play.
            Assert.True(output.IndexOf("[ad] AppLovin banner hidden") < output.IndexOf("state: InGame"));
            Assert.DoesNotContain("HouseBanner", shows[0] + shows[1]);
            Assert.StartsWith("MainMenu\n", shows[0]);
            // The press made on the main menu, while the network banner shows, reports no button
            // and so opens nothing.
            Assert.Contains("no button on screen for press Banner BannerPressed\n", shows[0]);
            Assert.StartsWith("CatSelect\n", shows[2]);
            Assert.Contains("button Banner/HouseBanner [house_banner_", shows[2]);
            // Only the last press, on CatSelect with the house banner showing, opens the store
            // url, and that url ends the output.
            Assert.EndsWith("[url] " + game.Static("Constants", "GAME_APPSTORE_URL") + "\n", output);
        }

        [Fact]
        public void APlayerWhoBoughtAPackGetsNoBannerAndNoInterstitial()
        {
            Game game = new Game();
            // Setting the static answerPurchased makes the store purchase succeed.
            game.Type("com.prilatra.game.InAppPurchase").GetField("answerPurchased").SetValue(null, true);
            game.step = () =>
            {
                dynamic scene = game.Static("GameScene", "instance");
                scene.gameOverScreen.adDisplayTime = 0.0;
            };
            string output = game.Play(Game.ToMenu + "step\npress MainMenuScreen Shop\npress ShopScreen PressedBuyButton IAP1\nwait 0.5\npress ShopScreen PressedBackButton\nshow\n" +
                                      "press MainMenuScreen Play\nwait 10\nshow", "--seed", "6");
            // Only this tail, from the purchase line onward, is checked below, so ad lines logged
            // before the purchase don't count.
            string afterPurchase = output.Substring(output.IndexOf("[store] purchase"));

            Assert.Contains("[store] purchase feathers_pack_1: purchased\n[ad] AppLovin banner hidden\n", afterPurchase);
            Assert.StartsWith("GameOver\n", Game.Shows(output)[1]);
            // Apart from the single hide that follows the purchase, no ad line of any kind follows
            // it, even though step zeroes adDisplayTime.
            Assert.DoesNotContain("[ad]", afterPurchase.Replace("[ad] AppLovin banner hidden", ""));
            Assert.DoesNotContain("HouseBanner", afterPurchase);
        }

        /// <summary>
        /// The sky colour and sea sprite at the start of each of the given number of games in a row,
        /// played from the main menu the start commands reach.
        /// </summary>
        static List<string> Palettes(Game game, string start, int games)
        {
            List<string> palettes = new List<string>();
            // The step callback fills the list as the script runs, one entry per step command, so
            // the list is complete once Play returns.
            game.step = () =>
            {
                dynamic camera = game.Static("UnityEngine.Camera", "main");
                dynamic controller = game.Static("GameController", "instance");
                palettes.Add(camera.backgroundColor.ToString() + " " + controller.seaGameObject.renderer.sprite.name);
            };
            // Each game is Play, one second, a recorded step, then eight seconds to die; the first
            // game starts from the menu and the other games-1 start from GameOverScreen Play.
            game.Play(start + "press MainMenuScreen Play\nwait 1\nstep\nwait 8\n" + string.Concat(Enumerable.Repeat("press GameOverScreen Play\nwait 1\nstep\nwait 8\n", games - 1)), "--seed", "3");
            return palettes;
        }

        [Fact]
        public void TheSkyAndSeaPaletteChangesEveryThirdGame()
        {
            List<string> palettes = Palettes(new Game(), Game.ToMenu, 7);
            // Index i compares game i with game i-1, so seven games give six comparisons.
            List<int> changes = Enumerable.Range(1, 6).Where(i => palettes[i] != palettes[i - 1]).ToList();

            Assert.Equal(2, changes.Count);
            // Two changes three games apart means changes at 1 and 4, 2 and 5, or 3 and 6, and so
            // three distinct palettes.
            Assert.Equal(3, changes[1] - changes[0]);
            Assert.Equal(3, palettes.Distinct().Count());
            // The text after the colour's closing ") " is the sea sprite name, so the sea must
            // change along with the sky.
            Assert.Equal(3, palettes.Select(p => p.Substring(p.IndexOf(") ") + 2)).Distinct().Count());
        }

        [Fact]
        public void TheZombieCatHasItsOwnPalette()
        {
            Game first = new Game();
            first.Play(Game.ToMenu);
            first.Profile("PurchaseStoreItem", Enum.Parse(first.Type("StoreItem"), "Cat13"), 1u);
            first.Profile("SetCatType", Enum.Parse(first.Type("CatType"), "Cat13"));
            // The new Game runs on first's data folder, so it starts with Cat13 bought and chosen.
            List<string> palettes = Palettes(new Game(first.data), Game.LaterToMenu, 4);

            // All four recorded games show one colour and one sea sprite, with no third-game
            // change.
            Assert.Equal(new[] { "RGBA(0.235, 0.314, 0.235, 1.000) SeaTexure 3" }, palettes.Distinct());
        }
    }
}
