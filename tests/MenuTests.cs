/*
 * Each test drives the menus from start to finish. It starts a Game, plays typed commands through
 * Play with seed 3, and then checks the printed screens. Game.Shows cuts the output into one piece
 * per show command, in order, so shows[0] is the first show's output and begins with the screen's
 * name. Tests that need feathers start from Game.WithFeathers, whose first launch has already
 * passed the sign-in prompt, so they reach the menu with LaterToMenu. Afterwards Profile and
 * Static read the game's own state by reflection in that launch's load context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The sprite of the game over screen's leaderboard button, the one the sign-in events refresh.
        /// </summary>
        static string LeaderboardSprite(Game game)
        {
            // The component type must come from this launch's load context. GetComponent with it
            // gives null on objects without the button, so First picks the first object that has
            // one and throws if none does.
            Type type = game.Type("LeaderboardButton");
            object button = ((IEnumerable)game.Static("UnityEngine.PlayerLoop", "objects")).Cast<object>()
                .Select(o => Game.Member(o.GetType(), o, "GetComponent", type)).First(c => c != null);
            // image is looked up on the game's Button type, which inherits it from Selectable, and
            // the name of that image's sprite is what the test compares.
            object image = Game.Member(game.Type("UnityEngine.UI.Button"), Game.Member(type, button, "button"), "image");
            object sprite = Game.Member(image.GetType(), image, "sprite");
            return (string)Game.Member(sprite.GetType(), sprite, "name");
        }

        [Fact]
        public void CatSelectBrowsesWrappingBuysWithFeathersGoesToTheShopWhenShortUnlocksTheZombieCatByAPostAndBackKeepsTheChosenCat()
        {
            // With 40 feathers, Ginger's price of 30 leaves 10 (shows[2]). That is too few for the
            // next cat, so unlocking it leads to the Shop (shows[3]).
            Game game = Game.WithFeathers(40);
            string output = game.Play(Game.LaterToMenu + "press MainMenuScreen CatSelect\nwait 1\n" +
                "press CatSelectScreen LeftButtonPressed\nshow\n" +
                "press CatSelectScreen RightButtonPressed\npress CatSelectScreen RightButtonPressed\nshow\n" +
                "press CatSelectScreen UnlockCat\nshow\n" +
                "press CatSelectScreen RightButtonPressed\npress CatSelectScreen UnlockCat\nwait 1\nshow\n" +
                "back\nwait 1\nback\nwait 1\nshow\n" +
                "press MainMenuScreen CatSelect\nwait 1\npress CatSelectScreen LeftButtonPressed\npress CatSelectScreen LeftButtonPressed\n" +
                "press CatSelectScreen PostToFacebook\nwait 1\nshow", "--seed", "3");
            string[] shows = Game.Shows(output);

            // One left press from the opening cat wraps round to Zombie Cat, so the two right
            // presses after it land on Ginger.
            Assert.Contains("text CatSelectScreen/CatName: Zombie Cat", shows[0]);
            Assert.Contains("text CatSelectScreen/CatName: Ginger\ntext CatSelectScreen/CatPrice: 30", shows[1]);
            Assert.Contains("button CatSelectScreen/Buy", shows[1]);
            Assert.Contains("text CatSelectScreen/TotalFeathers: 10\nbutton CatSelectScreen/Items", shows[2]);
            Assert.StartsWith("Shop\n", shows[3]);
            // The two backs leave the Shop and then the cat screen. The main menu then shows the
            // cat02_ sprite of the cat just bought.
            Assert.StartsWith("MainMenu\n", shows[4]);
            Assert.Contains("sprite Cat cat02_", shows[4]);
            // Zombie Cat is unlocked by the post, which prints the feed dialog line. Its Items
            // button appears and the profile reports Cat13 as the chosen cat.
            Assert.Contains("[facebook] feed dialog", output);
            Assert.Contains("text CatSelectScreen/CatName: Zombie Cat", shows[5]);
            Assert.Contains("button CatSelectScreen/Items", shows[5]);
            Assert.Equal("Cat13", game.Profile("GetCatType").ToString());
        }

        [Fact]
        public void ItemsBuyingAHatEquipsItPressingItAgainUnequipsItAndShortOfFeathersGoesToTheShop()
        {
            Game game = Game.WithFeathers(40);
            string output = game.Play(Game.LaterToMenu + "press MainMenuScreen CatSelect\nwait 1\npress CatSelectScreen PressedItemsButton\nwait 1\n" +
                "press ItemsScreen PressedBuyButton Hat1\nshow\n" +
                "press ItemsScreen PressedEquipHatButton Hat1\nshow\n" +
                "press ItemsScreen PressedGlassesButton\nshow\n" +
                "press ItemsScreen PressedBuyButton Glasses2\nwait 1\nshow\n" +
                "back\nwait 1\nback\nwait 1\nshow", "--seed", "3");
            string[] shows = Game.Shows(output);

            // A hat bought from 40 feathers leaves 15, so it costs 25, and buying it equips it at
            // once. Later, 15 is too little for Glasses2, so its buy opens the Shop.
            Assert.Contains("text ItemsScreen/TotalFeathers: 15", shows[0]);
            Assert.Contains("button Hat1/Equip [button_on]", shows[0]);
            Assert.Contains("sprite Hat hat1", shows[0]);
            Assert.Contains("button Hat1/Equip [button_off]", shows[1]);
            Assert.DoesNotContain("sprite Hat ", shows[1]);
            Assert.Contains("button ItemsScreen/Glasses [glasses_tab_on]", shows[2]);
            Assert.Contains("button Glasses2/Buy", shows[2]);
            Assert.StartsWith("Shop\n", shows[3]);
            // Back from the Shop returns to the Items screen, and a second back returns to
            // CatSelect.
            Assert.StartsWith("CatSelect\n", shows[4]);
            // Enum.Parse uses the game's StoreItem type, because the profile method takes the enum
            // of that launch's load context, not one from the test's own context.
            Assert.Equal(true, game.Profile("HasPurchasedStoreItem", Enum.Parse(game.Type("StoreItem"), "Hat1")));
        }

        [Fact]
        public void ShopGrantsNothingForAnUnpaidPackAddsTheVideoRewardShowsTheOfferWallAndBackReturnsToTheMainMenu()
        {
            Game game = new Game();
            string output = game.Play(Game.ToMenu + "press MainMenuScreen Shop\nwait 1\n" +
                "press ShopScreen PressedBuyButton IAP1\nwait 1\nshow\n" +
                "press ShopScreen PressedBuyButton Free_VideoAds\nwait 1\nshow\n" +
                "press ShopScreen PressedBuyButton Free_Offer\nwait 1\nback\nwait 1\nshow", "--seed", "3");
            string[] shows = Game.Shows(output);

            // A new player starts with 0 feathers. By default the store answers the pack purchase
            // as failed, so nothing is granted; the video reward then adds 5.
            Assert.Contains("[store] purchase feathers_pack_1: failed", output);
            Assert.Contains("text ShopScreen/TotalFeathers: 0", shows[0]);
            Assert.Contains("text ShopScreen/TotalFeathers: 5", shows[1]);
            Assert.Contains("[ad] TapJoy Ad_OfferWall", output);
            Assert.StartsWith("MainMenu\n", shows[2]);
            Assert.Equal(false, game.Profile("HasPurchasedIAP"));
        }

        [Fact]
        public void ShopGrantsThePackFeathersAndDropsTheBannerWhenTheStoreAnswersPurchased()
        {
            Game game = new Game();
            // The static field is set in this launch's load context before Play, so only this
            // game's store answers purchased. The 72 feathers then come from the pack alone, on a
            // starting balance of 0.
            game.Type("com.prilatra.game.InAppPurchase").GetField("answerPurchased").SetValue(null, true);
            string output = game.Play(Game.ToMenu + "press MainMenuScreen Shop\nwait 1\n" +
                "press ShopScreen PressedBuyButton IAP2\nwait 1\nshow", "--seed", "3");

            Assert.Contains("[store] purchase feathers_pack_2: purchased", output);
            Assert.Contains("[ad] AppLovin banner hidden", output);
            Assert.Contains("text ShopScreen/TotalFeathers: 72", output);
            Assert.Equal(true, game.Profile("HasPurchasedIAP"));
        }

        [Fact]
        public void SettingsOpenFromTheMainMenuTheirTogglesChangeAndSurviveARestartAndBackReturnsToTheMainMenu()
        {
            Game game = new Game();
            string output = game.Play(Game.ToMenu + "press MainMenuScreen PressedPausedButton\nwait 1\n" +
                "press SettingsScreen ToggleMusic\npress SettingsScreen ToggleSound\npress SettingsScreen ToggleRevive\nshow\n" +
                "back\nwait 1\nshow", "--seed", "3");
            // A new Game on the same data folder is a fresh load context, so the toggles seen
            // there come from saved data and not from statics kept in memory. It is a later
            // launch, so it uses LaterToMenu.
            string restart = new Game(game.data).Play(Game.LaterToMenu + "press MainMenuScreen PressedPausedButton\nwait 1\nshow", "--seed", "3");
            string[] shows = Game.Shows(output);

            Assert.Contains("Settings\nmusic: off;", shows[0]);
            Assert.Contains("button SettingsScreen/Music [button_off]", shows[0]);
            Assert.Contains("button SettingsScreen/Sound [button_off]", shows[0]);
            Assert.Contains("button SettingsScreen/Revive [button_off]", shows[0]);
            Assert.StartsWith("MainMenu\n", shows[1]);
            Assert.Contains("state: Settings\nmusic: off;", restart);
            Assert.Contains("button SettingsScreen/Sound [button_off]", restart);
            Assert.Contains("button SettingsScreen/Revive [button_off]", restart);
        }

        [Fact]
        public void LeaderboardShowsAMessageWhenSignedOutTheBoardWhenSignedInAndSignInEventsRefreshItsButton()
        {
            Game game = new Game();
            List<string> sprites = new List<string>();
            // At each step line, between two commands, the test records the leaderboard button's
            // sprite.
            game.step = () => sprites.Add(LeaderboardSprite(game));
            string output = game.Play(Game.ToMenu + "press MainMenuScreen Leaderboard\nanswer OK\n" +
                "press MainMenuScreen PressedPausedButton\nwait 1\n" +
                "press SettingsScreen PressedSignInButton\nwait 1\npress SettingsScreen PressedSignInButton\nwait 1\nstep\n" +
                "press SettingsScreen PressedSignInButton\nwait 1\nstep\nback\nwait 1\npress MainMenuScreen Leaderboard\nwait 1", "--seed", "3");

            // The first leaderboard press comes while signed out, so a dialog appears instead, and
            // the next command answers it OK.
            Assert.Contains("[dialog] Sign in to Google Play Games to see the leaderboard.", output);
            // Only two steps run. After the second sign-in press the button shows the signed-out
            // sprite, and after the third it shows the signed-in one.
            Assert.Equal(new[] { "google_plus_sign_in", "leaderboard" }, sprites);
            Assert.Contains("[play games] leaderboard ", output);
        }

        [Fact]
        public void BackOnTheMainMenuAsksToExitAndYesSavesTheProfileAndQuits()
        {
            Game game = new Game();
            string output = game.Play(Game.ToMenu + "back\nanswer Yes\nshow", "--seed", "3");

            Assert.Contains("[dialog] Quit: Do you really want to quit the game?", output);
            // Yes quits the game before the last show command runs, so no state line is ever
            // printed.
            Assert.DoesNotContain("state: ", output);
            // The saved prefs hold the key as hashed by the game's Md5Sum, so the test computes it
            // through the game. Finding it shows the profile was saved before quitting.
            Assert.Contains((string)game.Static("EncryptString", "Md5Sum", "TotalFeathers"), File.ReadAllText(Path.Combine(game.data, "PlayerPrefs.txt")));
        }
    }
}
