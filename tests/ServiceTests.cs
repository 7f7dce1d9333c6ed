/*
 * Checks what the game keeps across restarts, how it merges a cloud copy, the rate prompt,
 * analytics events, config fetching, Facebook calls, the user photo cache and text keys. Most
 * tests change a profile in one Game through Game.Profile or reflection, then start a new Game on
 * the same data folder to see what was persisted. The Facebook tests play briefly so that the
 * manager instance exists, then call its members directly through Game.Member while capturing
 * console output. FeedbackSubject reads the mail subject out of the rate handler's IL, and Listen
 * turns a one-bool event into a list of its answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        [Fact]
        public void FeathersPurchasesChoicesScoresAndSettingsSurviveARestart()
        {
            Game first = new Game();
            first.Play(Game.ToMenu);
            first.Profile("IncreaseFeathersBalance", 100u);
            object stats = first.Profile("playerStats");
            // hiScore and totalRevives are set straight on the stats object, so no run is needed
            // to give them values.
            stats.GetType().GetProperty("hiScore").SetValue(stats, 42u);
            stats.GetType().GetProperty("totalRevives").SetValue(stats, 3u);
            // The second session spends feathers on a cat unlock, Hat2 and Glasses1 and turns
            // music and revive off; it writes to first.data, so the third Game starts from all of
            // it.
            new Game(first.data).Play(Game.LaterToMenu + "press MainMenuScreen PressedPausedButton\nwait 1\n"
                + "press SettingsScreen ToggleMusic\npress SettingsScreen ToggleRevive\npress SettingsScreen PressedBackButton\nwait 1\n"
                + "press MainMenuScreen CatSelect\nwait 1\npress CatSelectScreen RightButtonPressed\npress CatSelectScreen UnlockCat\n"
                + "press CatSelectScreen PressedItemsButton\nwait 1\npress ItemsScreen PressedBuyButton Hat2\n"
                + "press ItemsScreen PressedGlassesButton\npress ItemsScreen PressedBuyButton Glasses1");

            Game restarted = new Game(first.data);
            string output = restarted.Play(Game.LaterToMenu + "show\npress MainMenuScreen PressedPausedButton\nwait 1\nshow\nback\nwait 1\n"
                + "press MainMenuScreen CatSelect\nwait 1\nshow\npress CatSelectScreen PressedItemsButton\nwait 1\nshow\n"
                + "press ItemsScreen PressedGlassesButton\nshow");

            Assert.Contains("state: MainMenu\nmusic: off", output);
            // 15 is what remains of the balance after the second session's unlock and the two
            // buys.
            Assert.Contains("text MainMenuScreen/TotalFeathers: 15", output);
            Assert.Contains("button SettingsScreen/Music [button_off]", output);
            // Sound was never toggled, so it stays on and shows that only the pressed settings
            // changed.
            Assert.Contains("button SettingsScreen/Sound [button_on]", output);
            Assert.Contains("button SettingsScreen/Revive [button_off]", output);
            // The cat reached by one RightButtonPressed and then unlocked is still the one chosen.
            Assert.Contains("text CatSelectScreen/CatName: Ginger", output);
            Assert.Contains("button Hat2/Equip [button_on]", output);
            Assert.Contains("button Glasses1/Equip [button_on]", output);
            stats = restarted.Profile("playerStats");
            Assert.Equal(42u, Game.Member(stats.GetType(), stats, "hiScore"));
            Assert.Equal(3u, Game.Member(stats.GetType(), stats, "totalRevives"));
        }

        [Fact]
        public void AfterAReinstallCatSelectMergesTheCloudCopyFeathers()
        {
            Game first = new Game();
            first.Play(Game.ToMenu);
            first.Profile("IncreaseFeathersBalance", 40u);
            // With PlayerPrefs.txt gone, the local values are lost while cloud.txt stays in the
            // folder.
            File.Delete(Path.Combine(first.data, "PlayerPrefs.txt"));

            string output = new Game(first.data).Play(Game.ToMenu + "show\npress MainMenuScreen CatSelect\nwait 1\nshow");

            // The menu still reads the empty local balance; the merge only happens on entering
            // CatSelect.
            Assert.Contains("text MainMenuScreen/TotalFeathers: 0", output);
            Assert.Contains("text CatSelectScreen/TotalFeathers: 40", output);
        }

        [Fact]
        public void CloudMergeTakesMissingValuesKeepsTheLargerNumberAndTheDevicesOtherValues()
        {
            Game other = new Game();
            other.Play(Game.ToMenu);
            other.Profile("IncreaseFeathersBalance", 30u);
            other.Profile("PurchaseStoreItem", Enum.Parse(other.Type("StoreItem"), "Cat2"), 1u);
            other.Profile("SetCatType", Enum.Parse(other.Type("CatType"), "Cat2"));
            object stats = other.Profile("playerStats");
            stats.GetType().GetProperty("hiScore").SetValue(stats, 90u);

            Game device = new Game();
            device.Play(Game.ToMenu);
            device.Profile("IncreaseFeathersBalance", 80u);
            device.Profile("SetCatType", Enum.Parse(device.Type("CatType"), "Cat1"));
            stats = device.Profile("playerStats");
            stats.GetType().GetProperty("hiScore").SetValue(stats, 50u);
            // The device's cloud.txt is overwritten with the other game's copy, so the merge sees
            // 30 feathers, Cat2 unlocked and chosen, and a best score of 90.
            File.Copy(Path.Combine(other.data, "cloud.txt"), Path.Combine(device.data, "cloud.txt"), true);

            Game merged = new Game(device.data);
            string output = merged.Play(Game.LaterToMenu + "press MainMenuScreen CatSelect\nwait 1\nshow");

            // 80 is the larger of the device's 80 and the cloud's 30.
            Assert.Contains("text CatSelectScreen/TotalFeathers: 80", output);
            // The device's chosen cat stays selected even though the cloud copy chose Cat2.
            Assert.Contains("text CatSelectScreen/CatName: Tabby", output);
            // Cat2, unlocked only in the cloud copy, becomes unlocked on the device.
            Assert.Equal(true, merged.Profile("HasUnlockedCat", Enum.Parse(merged.Type("CatType"), "Cat2")));
            stats = merged.Profile("playerStats");
            // hiScore takes the larger of 90 and 50.
            Assert.Equal(90u, Game.Member(stats.GetType(), stats, "hiScore"));
        }

        [Fact]
        public void LikingLeadsToTheRatePromptWhoseRatingOpensTheStoreAndDislikingOpensAFeedbackMail()
        {
            Game game = new Game();
            string liked = game.Play("wait 2\nanswer likeGame\nwait 0.1\nanswer rateIt\nanswer No\nwait 2\nshow");
            // The second Game reuses the first one's data folder and answers the first dialog the
            // other way.
            string disliked = new Game(game.data).Play("wait 2\nanswer dislikeGame\nwait 1");

            Assert.Contains("[dialog] Rate the game: ", liked);
            Assert.Contains("[url] " + game.Static("Constants", "GAME_APPSTORE_URL") + "\n", liked);
            Assert.Contains("state: MainMenu", liked);
            // The disliked session's url line carries the subject that FeedbackSubject reads out
            // of the handler.
            Assert.Contains("[url] mailto:support@prilatra.example?subject=" + FeedbackSubject(game) + "\n", disliked);
        }

        /// <summary>
        /// The feedback mail's subject as the game's rate handler spells it: the string it loads
        /// (ldstr, 0x72, with a user-string token 0x70......) that ends in "Feedback".
        /// </summary>
        static string FeedbackSubject(Game game)
        {
            MethodInfo handler = game.Type("RateApp").GetMethod("PromptCallBack");
            byte[] il = handler.GetMethodBody().GetILAsByteArray();
            // The scan stops four bytes short of the end so that il[i+4] stays in range; for each
            // match it reads the four bytes after the opcode as a little-endian token and resolves
            // them. First throws if no resolved string ends in "Feedback".
            return Enumerable.Range(0, il.Length - 4).Where(i => il[i] == 0x72 && il[i + 4] == 0x70)
                .Select(i => handler.Module.ResolveString(BitConverter.ToInt32(il, i + 1))).First(s => s.EndsWith("Feedback"));
        }

        [Fact]
        public void SessionStartAndRateAnswersReachAnalytics()
        {
            // Reaching the menu through Game.ToMenu alone logs both events.
            string output = new Game().Play(Game.ToMenu);

            Assert.Contains("[analytics] session YOUR_FLURRY_API_KEY\n", output);
            Assert.Contains("[analytics] RateApp_dislikeGame\n", output);
        }

        [Fact]
        public void GameConfigParsesTheConfigItFetchesAndLogsAFailedFetch()
        {
            string config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"));
            string display = JsonDocument.Parse(config).RootElement.GetProperty("display").GetString();
            Game game = new Game();
            game.step = () =>
            {
                object gameConfig = game.Static("GameConfig", "instance");
                // Pointing configUrl at a file that doesn't exist and calling Start again makes a
                // second fetch that has to fail.
                gameConfig.GetType().GetField("configUrl").SetValue(gameConfig, "file:///nowhere/config.json");
                Game.Member(gameConfig.GetType(), gameConfig, "Start");
            };

            string output = game.Play("wait 0.5\nstep\nwait 0.5", "--debug");

            // The first fetch, from the normal url, prints the config's display value on a debug
            // line after "g ".
            Assert.Contains("\ng " + display + "\n", output);
            // In .NET regex the dot doesn't match a newline, so the failure text naming the path
            // must sit on the line right after the FetchConfig line.
            Assert.Matches("FetchConfig file:///nowhere/config.json\n.*nowhere/config.json", output);
        }

        [Fact]
        public void FacebookScoresInviteLikeCheckAndLogOutWorkWhenCalled()
        {
            Game game = new Game();
            game.Play("wait 1");
            object facebook = game.Static("FacebookManager", "instance");
            Type type = facebook.GetType();
            List<bool> scoresAnswers = Listen(facebook, "OnGetScoreCallback");
            List<bool> inviteAnswers = Listen(facebook, "OnAppRequestCallback");
            List<bool> likeAnswers = Listen(facebook, "OnCheckFbLikeCallback");
            ((List<string>)game.Type("FB").GetField("likedPages").GetValue(null)).Add("123");

            StringWriter printed = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured so the request and log-out lines can be checked; the
            // finally block restores it even if a call throws.
            Console.SetOut(printed);
            object user;
            try
            {
                Game.Member(type, facebook, "Login");
                Game.Member(type, facebook, "SubmitScore", 120);
                Game.Member(type, facebook, "QueryScores");
                Game.Member(type, facebook, "SendFriendInvite", "Climb with me");
                // Only "123" is liked; "456" and an id with spaces that names no liked page must
                // both answer false.
                foreach (string page in new[] { "123", "456", "1 OR 1" }) Game.Member(type, facebook, "CheckForFBLike", page);
                // The user is read before LogOut because afterwards userFb is null.
                user = Game.Member(type, facebook, "userFb");
                Game.Member(type, facebook, "LogOut");
                // Logged out, the like query comes back as an error: no like.
                Game.Member(type, facebook, "CheckForFBLike", "123");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(new[] { true }, scoresAnswers);
            System.Collections.IList scores = (System.Collections.IList)Game.Member(type, facebook, "scores");
            Assert.Equal("120", ((Dictionary<string, object>)scores[0])["score"]);
            Assert.Equal("Local User", Game.Member(user.GetType(), user, "name"));
            Assert.Contains("[facebook] request dialog: Climb with me: sent", printed.ToString());
            Assert.Equal(new[] { true }, inviteAnswers);
            // The first three answers follow the page order above, and the last false is the check
            // made after logging out.
            Assert.Equal(new[] { true, false, false, false }, likeAnswers);
            Assert.Equal(false, Game.Member(type, facebook, "IsLoggedIn"));
            Assert.Null(Game.Member(type, facebook, "userFb"));
            Assert.Contains("[facebook] logged out", printed.ToString());
        }

        [Fact]
        public void UserPhotoCacheGivesBackTheSavedTexture()
        {
            Game game = new Game();
            game.Play("wait 1");
            object facebook = game.Static("FacebookManager", "instance");
            Type type = facebook.GetType();
            Type color = game.Type("UnityEngine.Color32");
            Array pixels = Array.CreateInstance(color, 6);
            // Every pixel differs, with red stepping 0, 40 up to 200 and blue 255 down to 250, so
            // a reordered or flipped load fails the comparison.
            for (int i = 0; i < 6; i++) pixels.SetValue(Activator.CreateInstance(color, (byte)(40 * i), (byte)7, (byte)(255 - i), (byte)255), i);
            object texture = Activator.CreateInstance(game.Type("UnityEngine.Texture2D"), 3, 2);
            Game.Member(texture.GetType(), texture, "SetPixels32", pixels);

            Game.Member(type, facebook, "SaveUserPhotoToDisk", texture, "42");
            object loaded = Game.Member(type, facebook, "GetUserPhotoTexture", "42");

            Assert.Equal(true, Game.Member(type, facebook, "IsUserPhotoInCache", "42"));
            Assert.Equal(3, Game.Member(loaded.GetType(), loaded, "width"));
            Assert.Equal(2, Game.Member(loaded.GetType(), loaded, "height"));
            // Color32 values are compared as boxed structs, which compare equal field by field.
            Assert.Equal(pixels.Cast<object>(), ((Array)Game.Member(loaded.GetType(), loaded, "GetPixels32")).Cast<object>());
        }

        [Fact]
        public void EveryTextKeyTheScriptsAskForIsInTheEnglishFile()
        {
            // The src folder lies four levels above the folder the test binaries run from.
            string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src"));
            // Every quoted all-caps word of two or more characters on a line that calls GetText is
            // collected, including other such strings that happen to share the line.
            IEnumerable<string> asked = Directory.GetFiles(src, "*.cs").SelectMany(File.ReadAllLines)
                .Where(line => line.Contains("GetText("))
                .SelectMany(line => Regex.Matches(line, "\"([A-Z][A-Z0-9_]+)\"").Select(m => m.Groups[1].Value));
            // These keys are assembled at run time rather than written as literals: the two pack
            // keys and CAT_1_NAME through CAT_13_NAME.
            IEnumerable<string> built = new[] { "SHOP_PACK", "SHOP_PACK_NO_PRICE" }
                .Concat(Enumerable.Range(1, 13).Select(i => "CAT_" + i + "_NAME"));
            string[] keys = asked.Concat(built).Distinct().ToArray();

            Game game = new Game();
            game.Play("wait 1");
            Dictionary<string, string> texts = (Dictionary<string, string>)game.Static("LanguageManager", "_texts");

            // This checks that the source scan found keys at all, since an empty scan would pass
            // the final check.
            Assert.Contains("ZOMBIE_CAT_UNLOCK_MESSAGE", keys);
            // Comparing against an empty array puts any missing keys into the failure message.
            Assert.Equal(new string[0], keys.Where(key => !texts.ContainsKey(key)));
        }

        /// <summary>
        /// Records the answers a FacebookManager event of one bool gives.
        /// </summary>
        static List<bool> Listen(object target, string eventName)
        {
            List<bool> answers = new List<bool>();
            EventInfo info = target.GetType().GetEvent(eventName);
            // Binding List<bool>.Add to answers only works when the event's handler takes a single
            // bool and returns void; each raise then appends its answer in order.
            info.AddEventHandler(target, Delegate.CreateDelegate(info.EventHandlerType, answers, "Add"));
            return answers;
        }
    }
}
