/*
 * Creates the whole game scene in code and wires the fields that the game's behaviours read. In
 * order, it names the physics layers, then creates the services, the camera with the objects that
 * move with it, the cat, the scenery, and the inactive templates that the spawners clone. It then
 * creates the game controller with audio and palettes, and every UI screen, and finally hands
 * GameScene its references. Build has to run before PlayerLoop.LoadScene. Every button made
 * through Button records its press string in presses, which Program uses to tell which presses are
 * on screen and what they call. Sprites are blank textures at 100 pixels to the unit, so pixel
 * sizes divided by 100 give world sizes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game's scene, built in code as Unity would load it: every object the scripts need, their
    /// public fields wired, and blank placeholder art with names. World units: the camera shows
    /// 3.6 x 6.4 around its centre; the cat climbs at x = +/-0.45 beside the trunk.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The cat and the right jump point start at +JumpX and the left jump point at -JumpX, all
        /// at y = -2.
        /// </summary>
        const float JumpX = 0.45f;

        /// <summary>
        /// What each button does when clicked: the start's press command that stands for it.
        /// </summary>
        public static readonly Dictionary<Button, string> presses = new Dictionary<Button, string>();

        public static void Build()
        {
            // The layers are named before any NameToLayer call below, because each of those calls
            // looks its layer up by one of these names.
            LayerMask.SetLayerName(8, "Cat");
            LayerMask.SetLayerName(9, "Branch");
            LayerMask.SetLayerName(10, "Bird");
            LayerMask.SetLayerName(11, "Cloud");

            // The root that most world objects hang under. CameraShake is given it as
            // gameTransform alongside the camera.
            GameObject sceneRoot = Obj("GameScene");
            GameScene gameScene = sceneRoot.AddComponent<GameScene>();

            GameObject services = Obj("Services");
            AdManager adManager = services.AddComponent<AdManager>();
            // Six Android ad providers are registered, all enabled, with their app and key
            // parameters made from the provider's name.
            foreach (AdProviderName provider in new[] { AdProviderName.PlayHaven, AdProviderName.TapJoy, AdProviderName.AppLovin,
                                                        AdProviderName.AdColony, AdProviderName.RevMob, AdProviderName.AdBuddiz })
            {
                adManager.adProviderDetailsAndroid.Add(new AdProviderDetails { adProviderName = provider, enable = true,
                    param1 = provider + "-app", param2 = provider + "-key", param3 = "" });
            }
            // The Rate button on the settings screen names this object as its target, so its
            // method must be on one of these behaviours.
            services.AddComponent<RateApp>();
            services.AddComponent<CloudSave>();
            services.AddComponent<InAppPurchaseListener>();
            services.AddComponent<RevMobListener>();

            // Camera, with what moves along with it.
            GameObject cameraObject = Obj("Main Camera", null, 0f, 0.5f);
            // The tag is what lets Camera.main, which Program.Show reads, find this camera.
            cameraObject.tag = "MainCamera";
            Camera camera = cameraObject.AddComponent<Camera>();
            // The scene is laid out for a view 3.6 units wide: the branch spawners sit on its edges.
            cameraObject.AddComponent<ScaleCamera>().targetWidth = 360;
            CameraFollower follower = cameraObject.AddComponent<CameraFollower>();
            CameraShake shake = cameraObject.AddComponent<CameraShake>();
            shake.cameraTransform = cameraObject.transform;
            shake.gameTransform = sceneRoot.transform;
            // An empty list gives CameraShake nothing to reparent.
            shake.gameObjectsReparent = new Transform[0];

            // The trunk is a child of the camera, so it moves with the camera. At 60 x 640 pixels
            // it is 0.6 x 6.4 units and spans the whole view height.
            GameObject trunk = Obj("Trunk", cameraObject);
            Renderer(trunk, "trunk", 60, 640).material = new Material("TrunkScroll");
            OffsetScroller scroller = trunk.AddComponent<OffsetScroller>();
            scroller.scrollSpeed = 1f;

            // The cat.
            GameObject rightJump = Obj("RightJumpPoint", sceneRoot, JumpX, -2f);
            GameObject leftJump = Obj("LeftJumpPoint", sceneRoot, -JumpX, -2f);
            // The cat starts on the right side, at the same place as RightJumpPoint.
            GameObject catObject = Obj("Cat", sceneRoot, JumpX, -2f);
            catObject.layer = LayerMask.NameToLayer("Cat");
            // A 50-pixel sprite is 0.5 units across, the same as the cat's collider.
            SpriteRenderer catRenderer = Renderer(catObject, "cat01_climb1.png", 50, 50);
            Collider(catObject, 0.5f, 0.5f, true);
            catObject.AddComponent<Rigidbody2D>();
            CatController cat = catObject.AddComponent<CatController>();
            CatAppearance appearance = catObject.AddComponent<CatAppearance>();
            appearance.catRenderer = catRenderer;
            // Thirteen cats are created, cat01 to cat13, with CatType (i - 1), so cat01 is CatType
            // value 0. Each cat has three climb frames, three jump frames and a dead frame.
            for (int i = 1; i <= 13; i++)
            {
                // The "00" format pads to two digits: i = 1 gives "cat01_" and i = 13 gives
                // "cat13_".
                string prefix = "cat" + i.ToString("00") + "_";
                appearance.cats.Add(new CatClass { type = (CatType)(i - 1),
                    climbFrames = Sprites(prefix + "climb{0}.png", 3), jumpFrames = Sprites(prefix + "jump{0}.png", 3),
                    deadFrame = Sprite(prefix + "dead.png") });
            }
            // There are 18 hats and 10 glasses, named from 1. The item rows built later index
            // these arrays from 0 to 17 and 0 to 9.
            appearance.hatSprites = Sprites("hat{0}", 18);
            // Both renderers start with no sprite and are children of the cat, so they move with
            // it.
            appearance.hatRenderer = Renderer(Obj("Hat", catObject, 0f, 0.3f), null, 0, 0);
            appearance.glassesSprites = Sprites("glasses{0}", 10);
            appearance.glassesRenderer = Renderer(Obj("Glasses", catObject, 0.1f, 0.1f), null, 0, 0);
            // All of the cat's animation clips use the first cat's frames.
            Animator catAnimator = catObject.AddComponent<Animator>();
            CatClass firstCat = appearance.cats[0];
            catAnimator.AddClip("Climb", 0.3f, true, firstCat.climbFrames);
            catAnimator.AddClip("Cat Jump", 0.3f, false, firstCat.jumpFrames, "Climb");
            catAnimator.AddClip("CatPose", 1f, true, new[] { firstCat.climbFrames[0] });
            catAnimator.AddClip("Revive", 1f, false, new[] { firstCat.jumpFrames[0] });
            cat.leftJumpPoint = leftJump;
            cat.rightJumpPoint = rightJump;
            // The jump curve rises to 0.3 at its midpoint 0.15 and returns to 0 at 0.3, the same
            // length as the Cat Jump clip.
            cat.jumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.15f, 0.3f), new Keyframe(0.3f, 0f));
            cat.catPoseTransform = Obj("CatPose", sceneRoot, 0.3f, -1.9f).transform;
            // At 360 pixels, the grass spans the full 3.6-unit width, just below the cat.
            cat.grassRenderer = Renderer(Obj("Grass", sceneRoot, 0f, -2.6f), "grass", 360, 30);
            cat.halo = Obj("Halo", catObject, 0f, 0.4f);
            Renderer(cat.halo, "halo", 40, 10);
            // Both revive points are children of the camera. The start, at -4, lies below the
            // view's lower edge at -3.2, and the revive position is at -1.5 inside the view. The
            // reviveCurve runs linearly from 0 to 1.
            cat.revivePosition = Obj("RevivePosition", cameraObject, 0f, -1.5f).transform;
            cat.revivePositionStart = Obj("RevivePositionStart", cameraObject, 0f, -4f).transform;
            cat.reviveCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            cat.catAppearance = appearance;
            cat.catDefaultMaterial = new Material("CatDefault");
            cat.catGrayScaleMaterial = new Material("CatGrayScale");
            // The camera follower tracks this cat controller.
            follower.catController = cat;

            // Background, bush, sea and clouds.
            GameObject background = Obj("Background", sceneRoot, 0f, 0.5f);
            // At 360 x 640 pixels, the background covers exactly the 3.6 x 6.4 view. It is placed
            // at y 0.5, where the camera starts.
            Renderer(background, "background", 360, 640);
            background.AddComponent<BgScroller>().catController = cat;
            GameObject bush = Obj("Bush", sceneRoot);
            Renderer(bush, "bush", 360, 60);
            // The bush is kept at the bottom edge, raised by 0.5. The sea below uses the same
            // aligner with an offset of 0.2.
            OffsetGameObject bushOffset = bush.AddComponent<OffsetGameObject>();
            bushOffset.align = GameObjectAlign.Bottom;
            bushOffset.offset = new Vector3(0f, 0.5f, 0f);
            GameObject sea = Obj("Sea", sceneRoot);
            SpriteRenderer seaRenderer = sea.AddComponent<SpriteRenderer>();
            seaRenderer.sprite = SeaSprite();
            OffsetGameObject seaOffset = sea.AddComponent<OffsetGameObject>();
            seaOffset.align = GameObjectAlign.Bottom;
            seaOffset.offset = new Vector3(0f, 0.2f, 0f);
            SeaTextures seaTextures = sea.AddComponent<SeaTextures>();
            // The sprite as first drawn is kept, so SeaTextures still has it after it swaps in
            // recoloured versions.
            seaTextures.originalSeaSprite = seaRenderer.sprite;
            // Placed 4 units above the camera's centre, beyond the top edge at 3.2.
            GameObject cloudSpawnPoint = Obj("CloudSpawnPoint", cameraObject, 0f, 4f);
            for (int i = 0; i < 3; i++)
            {
                // The three clouds start at x = -1, 0 and 1 and at y = 1, 3.5 and 6.
                GameObject cloud = Obj("Cloud" + (i + 1), sceneRoot, i - 1f, 1f + i * 2.5f);
                cloud.layer = LayerMask.NameToLayer("Cloud");
                Renderer(cloud, "cloud", 80, 40);
                // The collider matches the 80 x 40 pixel sprite.
                Collider(cloud, 0.8f, 0.4f, true);
                // Floating has no frames. RandomiseStartAnimation is added next to the Animator it
                // would act on.
                cloud.AddComponent<Animator>().AddClip("Float", 2f, true);
                cloud.AddComponent<RandomiseStartAnimation>();
            }

            GameObject destroyerObject = Obj("Destroyer", cameraObject);
            Collider(destroyerObject, 1f, 1f, true);
            // A 1 x 1 trigger at the camera's centre. The Destroyer is given the cloud spawn
            // point.
            destroyerObject.AddComponent<Destroyer>().cloudSpawnPoint = cloudSpawnPoint.transform;

            // Templates the spawners clone; inactive, as prefabs are not in the scene.
            GameObject templates = Obj("Templates");
            // Because this object is inactive, every template under it is inactive in the
            // hierarchy. Find, Show and PlayerLoop's active checks all skip the templates until a
            // spawner clones them.
            templates.SetActive(false);
            // The two spawners sit at x = -1.8 and +1.8, the left and right edges of a 3.6-wide
            // view.
            TreeTrunkSpawner leftSpawner = TrunkSpawner("LeftTrunkSpawner", cameraObject, templates, sceneRoot, SpawnBranch.Left, -1.8f);
            TreeTrunkSpawner rightSpawner = TrunkSpawner("RightTrunkSpawner", cameraObject, templates, sceneRoot, SpawnBranch.Right, 1.8f);

            GameObject birdTemplate = Obj("Bird", templates);
            GameObject birdBody = Obj("BirdBody", birdTemplate);
            // Only the bird's body carries the layer, collider, rigidbody and controller. The
            // template root holds the appearance and the animator link.
            birdBody.layer = LayerMask.NameToLayer("Bird");
            SpriteRenderer birdRenderer = Renderer(birdBody, "bird01_fly1.png", 40, 30);
            Collider(birdBody, 0.4f, 0.3f, true);
            birdBody.AddComponent<Rigidbody2D>();
            BirdController bird = birdBody.AddComponent<BirdController>();
            bird.catController = cat;
            // The controller is pointed at its template root, which becomes the root of each
            // clone.
            bird.parentTransform = birdTemplate.transform;
            BirdApperance birdLook = birdTemplate.AddComponent<BirdApperance>();
            birdLook.spriteRenderer = birdRenderer;
            // Three bird types, bird01 to bird03, with BirdType (i - 1).
            for (int i = 1; i <= 3; i++)
            {
                string prefix = "bird" + i.ToString("00") + "_";
                birdLook.birds.Add(new BirdFrames { birdType = (BirdType)(i - 1), flyFrames = Sprites(prefix + "fly{0}.png", 3),
                    deadFrame = Sprite(prefix + "dead.png") });
            }
            Animator birdAnimator = birdBody.AddComponent<Animator>();
            birdAnimator.AddClip("Fly", 0.3f, true, birdLook.birds[0].flyFrames);
            birdAnimator.AddClip("Dead", 1f, true, new[] { birdLook.birds[0].deadFrame });
            birdTemplate.AddComponent<BirdAnimator>().anim = birdAnimator;
            // Bird spawning starts 4.5 units above the camera's centre, just beyond the 4.2 height
            // of the branch spawners.
            GameObject birdSpawnerObject = Obj("BirdSpawner", cameraObject, 0f, 4.5f);
            BirdSpawner birdSpawner = birdSpawnerObject.AddComponent<BirdSpawner>();
            birdSpawner.birdPrefab = birdTemplate;
            birdSpawner.parentGameObject = sceneRoot;
            birdSpawner.catController = cat;

            GameObject fingerTap = Obj("FingerTap", cameraObject, 0.8f, -1.5f);
            Renderer(fingerTap, "finger_tap", 40, 40);
            fingerTap.AddComponent<Animator>().AddClip("Tap", 0.6f, true);
            // The finger hint starts hidden. The game controller is given it further down.
            fingerTap.SetActive(false);

            GameObject questionMark = Obj("QuestionMark", sceneRoot);
            Renderer(questionMark, "question_mark", 30, 40);

            // Game logic and services on the scene's own objects.
            GameObject gameObject = Obj("GameController");
            // The pause button's press names this object, so PausedButtonPressed must be on a
            // behaviour here.
            GameController game = gameObject.AddComponent<GameController>();
            TouchHandler touchHandler = gameObject.AddComponent<TouchHandler>();
            gameObject.AddComponent<LanguageController>();
            // A file URI to config.json in the application's base folder.
            gameObject.AddComponent<GameConfig>().configUrl = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "config.json")).AbsoluteUri;
            AudioManager audio = gameObject.AddComponent<AudioManager>();
            audio.bgTrack = Obj("BgTrack", gameObject).AddComponent<AudioSource>();
            audio.sfxSource = Obj("Sfx", gameObject).AddComponent<AudioSource>();
            // One effect clip per SoundId, named after its enum value and added in enum order.
            foreach (SoundId id in Enum.GetValues(typeof(SoundId))) audio.sfxClips.Add(new AudioClip(id.ToString()));
            // The first background clip is MainTheme and the second is InGameTheme.
            audio.bgClips.Add(new AudioClip("MainTheme"));
            audio.bgClips.Add(new AudioClip("InGameTheme"));

            game.catController = cat;
            game.leftTrunkSpawner = leftSpawner;
            game.rightTrunkSpawner = rightSpawner;
            game.birdSpawner = birdSpawner;
            game.worldObjects = new[] { bush, sea, background };
            game.bushPosition = bushOffset;
            game.seaPosition = seaOffset;
            // Four palettes, each a sky colour and three sea colours. The first palette's sea
            // colours are the same three bands SeaSprite paints, so choosing it leaves the sea as
            // drawn.
            game.seaAndSkyPalette = new[] {
                Palette(new Color32(120, 200, 240, 255), new Color32(30, 90, 160, 255), new Color32(40, 110, 180, 255), new Color32(60, 140, 200, 255)),
                Palette(new Color32(250, 180, 120, 255), new Color32(90, 60, 120, 255), new Color32(110, 70, 140, 255), new Color32(140, 90, 160, 255)),
                Palette(new Color32(40, 40, 90, 255), new Color32(10, 20, 60, 255), new Color32(20, 30, 80, 255), new Color32(30, 50, 100, 255)),
                Palette(new Color32(60, 80, 60, 255), new Color32(40, 60, 30, 255), new Color32(50, 80, 40, 255), new Color32(70, 100, 50, 255)) };
            // The sky starts with the first palette's colour.
            camera.backgroundColor = game.seaAndSkyPalette[0].sky;
            game.seaGameObject = seaTextures;
            game.fingerTap = fingerTap;

            // UI: every screen on the UI canvas.
            GameObject ui = Obj("UI");
            // The root UI Canvas. Each screen below has its own Canvas as well, so a button is
            // hidden when either its screen's Canvas or this one is disabled.
            Canvas uiCanvas = ui.AddComponent<Canvas>();
            GPlusSignInPrompt gPlusPrompt = ui.AddComponent<GPlusSignInPrompt>();
            // These two sprites are shared by the pause, items and settings screens.
            Sprite onSprite = Sprite("button_on"), offSprite = Sprite("button_off");

            GameObject loadingObject = Screen("LoadingScreen", ui);
            Image(loadingObject, "loading");
            LoadingScreen loading = loadingObject.AddComponent<LoadingScreen>();
            loading.seaTextures = seaTextures;
            loading.gPlusPrompt = gPlusPrompt;
            Animator loadingAnimator = loadingObject.AddComponent<Animator>();
            loadingAnimator.AddClip("Idle", 1f, true);
            loadingAnimator.AddClip("FadeOut", 0.5f, false, null, "FadeOutComplete");

            GameObject menuObject = Screen("MainMenuScreen", ui);
            MainMenuScreen menu = menuObject.AddComponent<MainMenuScreen>();
            menu.catController = cat;
            // The title art lives in the world under the scene root, 1.5 units up, rather than on
            // the UI canvas.
            menu.mainMenuAssets = Obj("MainMenuAssets", sceneRoot, 0f, 1.5f);
            Renderer(menu.mainMenuAssets, "title", 300, 120);
            menu.totalFeathers = Text("TotalFeathers", menuObject);
            // Each name given here is both the button's object name and the method in its press,
            // for example "MainMenuScreen Play".
            Buttons(menuObject, "MainMenuScreen", "Play", "Shop", "CatSelect", "PressedPausedButton", "Leaderboard");

            GameObject gameUIObject = Screen("GameUI", ui);
            GameUI gameUI = gameUIObject.AddComponent<GameUI>();
            // The pause button's press targets the GameController object, not the GameUI screen.
            gameUI.pauseButton = Button("PauseButton", gameUIObject, "GameController PausedButtonPressed");
            // The one Text serves both as the game UI's score and as the controller's distance
            // display.
            gameUI.scoreText = game.distanceText = Text("Distance", gameUIObject);
            game.featherText = Text("Feathers", gameUIObject);

            GameObject pauseObject = Screen("PauseScreen", ui);
            PauseScreen pause = pauseObject.AddComponent<PauseScreen>();
            pause.OnSprite = onSprite;
            pause.OffSprite = offSprite;
            pause.musicImage = Button("Music", pauseObject, "PauseScreen ToggleMusic").image;
            pause.soundImage = Button("Sound", pauseObject, "PauseScreen ToggleSound").image;
            pause.reviveImage = Button("Revive", pauseObject, "PauseScreen ToggleRevive").image;
            Buttons(pauseObject, "PauseScreen", "ResumeGame");

            GameObject reviveObject = Screen("ReviveScreen", ui);
            ReviveScreen revive = reviveObject.AddComponent<ReviveScreen>();
            revive.transitionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 1f));
            revive.revivePrice = Text("RevivePrice", reviveObject);
            revive.timeBar = Obj("TimeBar", reviveObject).AddComponent<Slider>();
            Buttons(reviveObject, "ReviveScreen", "PressedYes", "PressedNo");

            GameObject gameOverObject = Screen("GameOverScreen", ui);
            GameOverScreen gameOver = gameOverObject.AddComponent<GameOverScreen>();
            gameOver.transitionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
            gameOver.currentScore = Text("Score", gameOverObject);
            gameOver.bestScore = Text("BestScore", gameOverObject);
            gameOver.totalFeathers = Text("TotalFeathers", gameOverObject);
            // The game-over screen and the main menu each have a button named Leaderboard. Their
            // presses differ by target, so Program.Press can tell them apart.
            Button leaderboardButton = Button("Leaderboard", gameOverObject, "GameOverScreen Leaderboard");
            LeaderboardButton leaderboard = leaderboardButton.gameObject.AddComponent<LeaderboardButton>();
            leaderboard.button = leaderboardButton;
            leaderboard.defaultSprite = Sprite("leaderboard");
            leaderboard.googlePlus = Sprite("google_plus_sign_in");
            gameOver.leaderBoardButton = leaderboard;
            Buttons(gameOverObject, "GameOverScreen", "Play", "ChangeCat", "ShareButton");

            GameObject catSelectObject = Screen("CatSelectScreen", ui);
            CatSelectScreen catSelect = catSelectObject.AddComponent<CatSelectScreen>();
            catSelect.leftButton = Button("Left", catSelectObject, "CatSelectScreen LeftButtonPressed");
            catSelect.rightButton = Button("Right", catSelectObject, "CatSelectScreen RightButtonPressed");
            catSelect.catName = Text("CatName", catSelectObject);
            catSelect.catPrice = Text("CatPrice", catSelectObject);
            catSelect.questionMark = questionMark;
            catSelect.totalFeathers = Text("TotalFeathers", catSelectObject);
            catSelect.buyButton = Button("Buy", catSelectObject, "CatSelectScreen UnlockCat");
            catSelect.itemsButton = Button("Items", catSelectObject, "CatSelectScreen PressedItemsButton");
            catSelect.facebookButton = Button("Facebook", catSelectObject, "CatSelectScreen PostToFacebook");
            catSelect.zombieCatText = Text("ZombieCatText", catSelectObject);
            Buttons(catSelectObject, "CatSelectScreen", "GotoShopScreen");

            GameObject itemsObject = Screen("ItemsScreen", ui);
            ItemsScreen items = itemsObject.AddComponent<ItemsScreen>();
            items.OnSprite = onSprite;
            items.OffSprite = offSprite;
            items.totalFeathers = Text("TotalFeathers", itemsObject);
            items.hatOnSprite = Sprite("hat_tab_on");
            items.hatOffSprite = Sprite("hat_tab_off");
            items.glassesOnSprite = Sprite("glasses_tab_on");
            items.glassesOffSprite = Sprite("glasses_tab_off");
            items.hatButton = Button("Hats", itemsObject, "ItemsScreen PressedHatButton");
            items.glassesButton = Button("Glasses", itemsObject, "ItemsScreen PressedGlassesButton");
            items.scrollRect = Obj("ScrollView", itemsObject).AddComponent<ScrollRect>();
            items.scrollContentHat = Obj("HatContent", items.scrollRect.gameObject);
            items.scrollContentGlasses = Obj("GlassesContent", items.scrollRect.gameObject);
            // The prefab field points at the hat content object itself.
            items.scrollContentPrefab = items.scrollContentHat;
            items.questionMarkAlpha = new Color(1f, 1f, 1f, 0.5f);
            items.catAppearance = appearance;
            Material grayScale = new Material("ItemGrayScale");
            // Row i holds StoreItem.Hat1 + i and HatType i. For example, i = 0 gives presses
            // "ItemsScreen PressedBuyButton Hat1" and "ItemsScreen PressedEquipHatButton Hat1".
            // The hatType set here replaces the Hat_None that Row assigns.
            for (int i = 0; i < 18; i++)
                Row(items.scrollContentHat, "ItemsScreen", "PressedEquipHatButton", StoreItem.Hat1 + i, appearance.hatSprites[i], grayScale).hatType = (HatType)i;
            // Glasses rows keep Row's Hat_None hat type and get GlassesType i.
            for (int i = 0; i < 10; i++)
                Row(items.scrollContentGlasses, "ItemsScreen", "PressedEquipGlassesButton", StoreItem.Glasses1 + i, appearance.glassesSprites[i], grayScale).glassesType = (GlassesType)i;
            Buttons(itemsObject, "ItemsScreen", "PressedShopButton");

            GameObject shopObject = Screen("ShopScreen", ui);
            ShopScreen shop = shopObject.AddComponent<ShopScreen>();
            shop.totalFeathers = Text("TotalFeathers", shopObject);
            GameObject packs = Obj("Packs", shopObject);
            List<ItemsScreenContent> rows = new List<ItemsScreenContent>();
            // Rows are built for every StoreItem from IAP1 through Free_Offer by incrementing the
            // enum. Each row takes a sprite named "shop_" followed by the item.
            for (StoreItem pack = StoreItem.IAP1; pack <= StoreItem.Free_Offer; pack++)
                rows.Add(Row(packs, "ShopScreen", null, pack, Sprite("shop_" + pack), null));
            shop.rows = rows.ToArray();
            Buttons(shopObject, "ShopScreen", "PressedBackButton");

            GameObject settingsObject = Screen("SettingsScreen", ui);
            SettingsScreen settings = settingsObject.AddComponent<SettingsScreen>();
            settings.OnSprite = onSprite;
            settings.OffSprite = offSprite;
            settings.musicImage = Button("Music", settingsObject, "SettingsScreen ToggleMusic").image;
            settings.soundImage = Button("Sound", settingsObject, "SettingsScreen ToggleSound").image;
            settings.reviveImage = Button("Revive", settingsObject, "SettingsScreen ToggleRevive").image;
            // The sign-in Text is a child of the sign-in button's object.
            settings.signInText = Text("SignIn", Button("SignInButton", settingsObject, "SettingsScreen PressedSignInButton").gameObject);
            Buttons(settingsObject, "SettingsScreen", "PressedBackButton");
            // The Rate button goes into presses but into no screen field. Its press calls
            // RateAppNow on the Services object.
            Button("Rate", settingsObject, "Services RateAppNow");

            GameObject bannerObject = Obj("Banner", ui);
            AdBanner banner = bannerObject.AddComponent<AdBanner>();
            // The house banner's press targets the object named Banner created just above.
            banner.offlineBanner = Button("HouseBanner", bannerObject, "Banner BannerPressed");
            // Two house banners, each with a sprite and a link for each store.
            banner.banners = new[] {
                new BannerInfo { bannerSprite = Sprite("house_banner_1"), iOSLink = "https://apps.apple.com/app/id000000001", googleLink = Constants.GAME_APPSTORE_URL },
                new BannerInfo { bannerSprite = Sprite("house_banner_2"), iOSLink = "https://apps.apple.com/app/id000000002", googleLink = Constants.GAME_APPSTORE_URL } };

            GameObject fadeObject = Obj("FadeOverlay", ui);
            Image(fadeObject, "fade");
            FadeOverlay fade = fadeObject.AddComponent<FadeOverlay>();
            Animator fadeAnimator = fadeObject.AddComponent<Animator>();
            fadeAnimator.AddClip("Idle", 1f, true);
            // Each non-looping fade clip carries a name after it, as the loading screen's FadeOut
            // clip does.
            fadeAnimator.AddClip("FadeIn", 0.3f, false, null, "FadeInCompleteEvent");
            fadeAnimator.AddClip("FadeOut", 0.3f, false, null, "FadeOutCompleteEvent");
            fadeAnimator.AddClip("Flash", 0.2f, false, null, "FlashCompleteEvent");

            // GameScene is wired last, once every screen and controller it refers to exists.
            gameScene.gameController = game;
            gameScene.gameOverScreen = gameOver;
            gameScene.mainMenuScreen = menu;
            gameScene.pauseScreen = pause;
            gameScene.shopScreen = shop;
            gameScene.catSelectScreen = catSelect;
            gameScene.reviveScreen = revive;
            gameScene.itemsScreen = items;
            gameScene.settingsScreen = settings;
            gameScene.touchHandler = touchHandler;
            gameScene.fadeOverlay = fade;
            gameScene.uiCanvas = uiCanvas;
            gameScene.gameUI = gameUI;
            gameScene.banner = banner;
        }

        /// <summary>
        /// The parent is set before localPosition, so x and y are relative to the parent. Objects
        /// without a parent are placed in world coordinates.
        /// </summary>
        static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
        {
            GameObject o = new GameObject(name);
            if (parent != null) o.transform.parent = parent.transform;
            o.transform.localPosition = new Vector3(x, y, 0f);
            return o;
        }

        /// <summary>
        /// A blank placeholder sprite, 100 pixels to the unit.
        /// </summary>
        static Sprite Sprite(string name, int width = 32, int height = 32)
        {
            // The pivot is at the centre and there are 100 pixels to the unit, so the default 32 x
            // 32 sprite is 0.32 units across.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Names are numbered from 1, so Sprites("hat{0}", 18) puts hat1 at index 0 and hat18 at
        /// index 17.
        /// </summary>
        static Sprite[] Sprites(string format, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = Sprite(string.Format(format, i + 1));
            return sprites;
        }

        /// <summary>
        /// The sea: three bands of blue, the three colours SeaTextures swaps for each palette.
        /// </summary>
        static Sprite SeaSprite()
        {
            // The sea texture is 36 x 30 pixels, or 0.36 x 0.3 units.
            Texture2D texture = new Texture2D(36, 30);
            Color32[] pixels = new Color32[36 * 30];
            Color32[] bands = { new Color32(30, 90, 160, 255), new Color32(40, 110, 180, 255), new Color32(60, 140, 200, 255) };
            // Pixels go in rows of 36, and the row index divided by 10 picks the band: rows 0 to 9
            // use the first colour, rows 10 to 19 the second, and rows 20 to 29 the third. For
            // example, pixel 400 is in row 11, so it takes band 1.
            for (int i = 0; i < pixels.Length; i++) pixels[i] = bands[i / 36 / 10];
            texture.SetPixels32(pixels);
            // Apply is called after SetPixels32, so the sprite created from the texture uses the
            // painted bands.
            texture.Apply();
            Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 36, 30), new Vector2(0.5f, 0.5f), 100);
            sprite.name = "sea";
            return sprite;
        }

        static SeaAndSkyPalette Palette(Color32 sky, Color32 sea1, Color32 sea2, Color32 sea3)
        {
            return new SeaAndSkyPalette { sky = sky, sea1 = sea1, sea2 = sea2, sea3 = sea3 };
        }

        static SpriteRenderer Renderer(GameObject o, string sprite, int width, int height)
        {
            SpriteRenderer renderer = o.AddComponent<SpriteRenderer>();
            // A null sprite name leaves the renderer empty, as the hat and glasses renderers
            // start.
            if (sprite != null) renderer.sprite = Sprite(sprite, width, height);
            return renderer;
        }

        static void Collider(GameObject o, float width, float height, bool trigger)
        {
            BoxCollider2D collider = o.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(width, height);
            collider.isTrigger = trigger;
        }

        static TreeTrunkSpawner TrunkSpawner(string name, GameObject cameraObject, GameObject templates, GameObject sceneRoot, SpawnBranch side, float x)
        {
            // Each branch template, named LeftBranch or RightBranch, goes under the inactive
            // templates object. Its 1.5 x 0.4 collider matches the 150 x 40 pixel sprite.
            GameObject branch = Obj(side + "Branch", templates);
            branch.layer = LayerMask.NameToLayer("Branch");
            Renderer(branch, side == SpawnBranch.Left ? "branch_left" : "branch_right", 150, 40);
            Collider(branch, 1.5f, 0.4f, true);
            // The spawner is a child of the camera, 4.2 units above its centre. It has one branch
            // template to clone.
            TreeTrunkSpawner spawner = Obj(name, cameraObject, x, 4.2f).AddComponent<TreeTrunkSpawner>();
            spawner.trunkPrefabs = new[] { branch };
            spawner.gameScene = sceneRoot;
            spawner.side = side;
            return spawner;
        }

        static GameObject Screen(string name, GameObject ui)
        {
            GameObject screen = Obj(name, ui);
            // A separate Canvas per screen lets each screen be shown or hidden alone, and
            // OnEnabledCanvas in Program follows that.
            screen.AddComponent<Canvas>();
            return screen;
        }

        static Text Text(string name, GameObject parent)
        {
            return Obj(name, parent).AddComponent<Text>();
        }

        static Image Image(GameObject o, string sprite)
        {
            Image image = o.AddComponent<Image>();
            image.sprite = Sprite(sprite);
            return image;
        }

        /// <summary>
        /// A button, with the press that stands for its click, as its OnClick would be wired.
        /// </summary>
        static Button Button(string name, GameObject parent, string press)
        {
            GameObject o = Obj(name, parent);
            // The button's sprite is its name in lower case, for example PauseButton gets
            // "pausebutton". Program.Show prints this name in brackets.
            Image(o, name.ToLowerInvariant());
            Button button = o.AddComponent<Button>();
            // Setting by index means a later button never fails on a duplicate key. Each Button
            // instance is its own key.
            presses[button] = press;
            return button;
        }

        static void Buttons(GameObject parent, string target, params string[] methods)
        {
            // Each button object takes the method's name, and its press is the target and the
            // method.
            foreach (string method in methods) Button(method, parent, target + " " + method);
        }

        /// <summary>
        /// One shop row, named after its StoreItem, as the items and shop screens list them.
        /// </summary>
        static ItemsScreenContent Row(GameObject parent, string screen, string equip, StoreItem item, Sprite picture, Material grayScale)
        {
            // The row object is named after its StoreItem, so a press argument like Hat1 finds
            // this row by name.
            GameObject o = Obj(item.ToString(), parent);
            ItemsScreenContent row = o.AddComponent<ItemsScreenContent>();
            row.item = item;
            // The buy press carries the item, for example "ShopScreen PressedBuyButton IAP1".
            row.buyButton = Button("Buy", o, screen + " PressedBuyButton " + item);
            row.hatImage = Obj("Picture", o).AddComponent<Image>();
            row.hatImage.sprite = picture;
            row.price = Text("Price", o);
            // Both types start as None. The item rows overwrite the one that applies after Row
            // returns.
            row.hatType = HatType.Hat_None;
            row.glassesType = GlassesType.Glasses_None;
            // Shop rows stop here with no equip button, question mark or grayscale material.
            if (equip == null) return row;
            row.questionMark = Image(Obj("QuestionMark", o), "question_mark");
            // The equip press has the form "Screen EquipMethod Item", and the button's image is
            // kept as equipButtonImage.
            row.equipButton = Button("Equip", o, screen + " " + equip + " " + item);
            row.equipButtonImage = row.equipButton.image;
            row.grayScaleMaterial = grayScale;
            return row;
        }
    }
}
