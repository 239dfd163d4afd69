// The game's scene as the Unity editor would keep it: the camera, the game object with its managers,
// the interface, the controls and the player, with their inspector values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class SceneBuilder
{
	/// <summary>
	/// Each name is read as NAME.tsv from the data directory and, when tablesUrl is set, gets the
	/// url BASE/NAME/.
	/// </summary>
	public static string[] tableNames = { "entities", "items", "shop", "quests", "experience", "language" };
	// Turns Tables.online on with each table's url under this address (set by the host's --tables).
	public static string tablesUrl;

	/// <summary>
	/// The search looks first for data/entities.tsv beside the executable, then in each directory
	/// from the current one up to the root. If nothing is found it returns the executable's data
	/// path anyway.
	/// </summary>
	public static string FindDataDir()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "data");
		if (File.Exists(Path.Combine(dir, "entities.tsv"))) return dir;
		for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "data", "entities.tsv"))) return Path.Combine(d.FullName, "data");
		return dir;
	}

	public static void Build(string dataDir)
	{
		// The invariant culture makes number parsing and formatting use "." everywhere, on this
		// thread and as the process default.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		// This stores a closure that rebuilds the scene from the same data directory.
		PlayerLoop.sceneBuilder = () => Build(dataDir);
		// Clearing first means FillSerialized later touches only components added during this
		// build.
		added.Clear();

		// Prefabs are built first because BuildGame refers to them by key.
		Dictionary<string, GameObject> prefabs = BuildPrefabs(dataDir);

		GameObject camera = BuildCamera();
		GameObject game = BuildGame(dataDir, prefabs);
		GameObject gui = BuildGui();
		GameObject playerEntities = Obj("PlayerEntities");
		Add<PlayerEntities>(playerEntities);
		GameObject control = BuildControl();
		GameObject selector = BuildSelector();
		GameObject player = Obj("Player");
		PlayerCharacter pc = Add<PlayerCharacter>(player);
		pc.characterName = "man";
		GameObject canvas = BuildCanvas();
		GameObject fps = Obj("FPS");
		Add<GUIText>(fps);
		Add<GuiFPS>(fps);

		// Only MonoBehaviours from the game's own assembly are filled; engine components such as
		// Camera or AudioSource are skipped. This happens before any root is activated, so Awake
		// already sees the filled fields.
		foreach (Component c in added)
			if (c is MonoBehaviour && c.GetType().Assembly == typeof(Game).Assembly) FillSerialized(c);
		added.Clear();

		// Awake runs as each object becomes active; the camera goes first (Sound looks for it).
		foreach (GameObject go in new[] { camera, game, gui, playerEntities, control, selector, player, canvas, fps })
			go.SetActive(true);
	}

	static GameObject BuildCamera()
	{
		GameObject go = Obj("Main Camera");
		go.tag = "MainCamera";
		// The camera's fixed rotation is 35.26 degrees about X and 45 about Y; IsoCameraFollow and
		// IsoCameraZoom get height 5, distance 5 and zoom 8.
		go.transform.eulerAngles = new Vector3(35.26f, 45f, 0f);
		Add<Camera>(go);
		Add<AudioListener>(go);
		IsoCameraFollow follow = Add<IsoCameraFollow>(go);
		follow.height = 5;
		follow.distance = 5;
		IsoCameraZoom zoom = Add<IsoCameraZoom>(go);
		zoom.zoom = 8;
		Add<CameraDrag>(go);
		Add<GameCamera>(go);
		return go;
	}

	static GameObject BuildGame(string dataDir, Dictionary<string, GameObject> prefabs)
	{
		GameObject go = Obj("Game");

		AssetsPackageUpdate update = Add<AssetsPackageUpdate>(go);
		AssetsPackage package = Add<AssetsPackage>(go);
		List<AssetType> embedded = new List<AssetType>();
		// Only "entities/" keys are embedded, so the scene, effect and item prefabs stay out of
		// AssetsPackage.
		foreach (KeyValuePair<string, GameObject> p in prefabs)
			if (p.Key.StartsWith("entities/")) embedded.Add(new AssetType { path = p.Key, prefab = p.Value });
		foreach (string icon in Icons(dataDir))
			embedded.Add(new AssetType { path = icon.ToLower(), texture = Tex(Path.GetFileNameWithoutExtension(icon)) });
		package.embeddedAssets = embedded.ToArray();
		Add<AssetsDownload>(go);
		Add<Assets>(go);

		Tables tables = Add<Tables>(go);
		List<Table> list = new List<Table>();
		foreach (string name in tableNames)
			list.Add(new Table { name = name, text = File.ReadAllText(Path.Combine(dataDir, name + ".tsv")), url = tablesUrl == null ? string.Empty : tablesUrl.TrimEnd('/') + "/" + name + "/" });
		tables.tables = list.ToArray();
		tables.online = tablesUrl != null;
		Add<EntitiesTable>(go);
		Add<ItemsTable>(go);
		Add<ShopTable>(go);
		Add<QuestsTable>(go);
		Add<ExperienceTable>(go);

		Add<Game>(go);
		Scenes scenes = Add<Scenes>(go);
		// Each SceneType name equals its prefab key and the targetScene strings used by boats and
		// teleports. The dungeon names "main" as its home scene.
		scenes.types = new[] {
			new SceneType { name = "start", prefab = prefabs["start"], icon = Tex("scene_start"), music = Clip("music_start", 60), allowSave = false },
			new SceneType { name = "main", prefab = prefabs["main"], icon = Tex("scene_main"), music = Clip("music_main", 60), playerLocation = true },
			new SceneType { name = "island_1", prefab = prefabs["island_1"], icon = Tex("scene_island_1"), music = Clip("music_island", 60), randomSpawn = true, homeButton = true, saveLastEntities = true },
			new SceneType { name = "dungeon", prefab = prefabs["dungeon"], icon = Tex("scene_dungeon"), music = Clip("music_dungeon", 60), allowSave = false, homeButton = true, homeScene = "main" },
		};
		Add<Entities>(go);
		Items items = Add<Items>(go);
		items.defaultPrefab = prefabs["item"];
		Add<Shop>(go);
		Add<Quests>(go);
		Add<Player>(go);
		Add<PlayerItems>(go);
		Add<PlayerExperience>(go);
		Add<Console>(go);
		Add<GameConsole>(go);
		Add<ConsoleGui>(go).invisibleButtonStyle = Style("Invisible");
		Add<Clocks>(go);

		// The first AudioSource stays on Game, while the music source lives on the "Music" child
		// and starts with the cached 60-second "music_main" clip.
		AudioSource effects = Add<AudioSource>(go);
		GameObject music = Obj("Music", go);
		Sound sound = Add<Sound>(go);
		sound.musicSource = Add<AudioSource>(music);
		sound.musicSource.clip = Clip("music_main", 60);
		List<SoundType> sounds = new List<SoundType>();
		foreach (string s in new[] { "action", "click", "put", "reject", "success", "take", "window", "level_up", "sit", "talk", "harvest", "chop", "dig", "feed" })
			sounds.Add(new SoundType { name = s, clip = Clip("sound_" + s) });
		sound.sounds = sounds.ToArray();

		Effects fx = Add<Effects>(go);
		fx.prefabs = new[] { prefabs["magic"], prefabs["destroy"], prefabs["lightning"], prefabs["storm"] };
		Add<GameDrop>(go).itemPrefab = prefabs["drop_item"];
		GameRewards rewards = Add<GameRewards>(go);
		// Rewards are a fixed ordered list of seven item and count pairs; prizes hold three.
		rewards.rewards = new[] { Reward("coin", 10), Reward("coin", 20), Reward("clock", 1), Reward("coin", 30), Reward("crystal", 1), Reward("coin", 50), Reward("crystal", 3) };
		rewards.prizes = new[] { Reward("coin", 5), Reward("clock", 1), Reward("crystal", 1) };
		rewards.spawnPointName = "GiftPoint";
		GamePromo promo = Add<GamePromo>(go);
		promo.promoTypes = new[] {
			new PromoType { name = "welcome", code = "WELCOME", reward = Reward("crystal", 5) },
			new PromoType { name = "coins", code = "COINS100", reward = Reward("coin", 100) },
		};
		Add<GameAutosave>(go);
		Add<GameQuit>(go).quitPicture = Tex("dialog_quit");
		Add<GameDefender>(go).picture = Tex("dialog_defender");
		GameLike like = Add<GameLike>(go);
		like.likePicture = Tex("dialog_like");
		like.googlePlayURL = "market://details?id=com.evdarel.dragonfarm";
		like.iOSURL = "itms-apps://itunes.apple.com/app/id000000000";

		Payments payments = Add<Payments>(go);
		payments.types = new[] {
			new PaymentType { count = 50, paymentId = "crystals_50", productId = "crystals_50" },
			new PaymentType { count = 150, paymentId = "crystals_150", productId = "crystals_150" },
		};
		Add<PaymentsAndroid>(go).skus = new[] { "crystals_50", "crystals_150" };
		Add<PaymentsIPhone>(go).skus = new[] { "crystals_50", "crystals_150" };
		Chartboost chartboost = Add<Chartboost>(go);
		chartboost.watchReward = Reward("coin", 10);
		chartboost.clickReward = Reward("crystal", 1);
		chartboost.androidAppId = "chartboost-app";
		chartboost.androidAppSignature = "chartboost-signature";
		Add<UnityAdsService>(go).watchReward = Reward("clock", 1);
		Add<Flurry>(go).androidApplicationKey = "flurry-key";
		Add<FlurryEvents>(go);
		Add<FB>(go);
		FBPublish publish = Add<FBPublish>(go);
		publish.invitePostURL = "https://fb.me/dragonfarm";
		Add<Notifications>(go);

		AstarPath astar = Add<AstarPath>(go);
		astar.width = 100;
		astar.depth = 100;
		astar.nodeSize = 0.5f;
		// Pathfinding treats the Clickable layer, where every entity except "man" sits, as
		// obstacles.
		astar.obstacleMask = 1 << Clickable;
		Add<NavmeshController>(go);
		Add<csRuntimeGenerator>(go);
		return go;
	}

	// Textures that the tables name: item and entity icons, action icons, quest pictures.
	static IEnumerable<string> Icons(string dataDir)
	{
		// The first pass yields "items/NAME.png" for each row name, filtered as in BuildPrefabs.
		// The second yields every tab- or newline-separated cell ending in ".png" from the
		// entities, items and quests tables.
		foreach (string table in new[] { "entities", "items" })
			foreach (string line in File.ReadAllLines(Path.Combine(dataDir, table + ".tsv"))) {
				string name = line.Split('\t')[0];
				if (name != string.Empty && name != "name" && !name.StartsWith("-") && !name.Contains("//")) yield return "items/" + name + ".png";
			}
		foreach (string table in new[] { "entities", "items", "quests" })
			foreach (string cell in File.ReadAllText(Path.Combine(dataDir, table + ".tsv")).Split('\t', '\n'))
				if (cell.EndsWith(".png")) yield return cell;
	}

	static GameObject BuildGui()
	{
		GameObject go = Obj("GUI");
		GUISkin skin = new GUISkin();
		skin.name = "GameSkin";
		// The skin carries five custom styles, and the "Box" style has 8 pixels of padding on each
		// side.
		skin.customStyles = new[] { Style("Box", 0, 0, 8), Style("Window Title"), Style("Modal Background"), Style("Close Button", 48, 48), Style("Transparent") };

		Gui gui = Add<Gui>(go);
		gui.skin = skin;
		gui.agreeButtonTexture = Tex("button_agree");
		gui.cancelButtonTexture = Tex("button_cancel");
		Add<GuiScale>(go);

		GuiLoadScreen load = Panel<GuiLoadScreen>(go);
		load.background = Tex("load_background");
		load.loadScreen = Tex("load_screen");
		load.logo = Tex("logo");
		load.logoRect = new Rect(0, 40, 400, 200);
		load.statusStyle = Style("Status");

		GameObject change = Obj("GuiChangeScreen", go);
		Add<GUITexture>(change).enabled = false;
		Animation(change, "switch");
		GuiChangeScreen changeScreen = Add<GuiChangeScreen>(change);
		changeScreen.defaultLoadingTexture = Tex("loading");

		GuiItemSlotElement slot = Panel<GuiItemSlotElement>(go);
		slot.backgroundStyle = Style("Slot", 90, 130, 5);
		slot.usageBackgroundStyle = Style("Usage Background", 80, 12);
		slot.usageProgressStyle = Style("Usage Progress", 0, 12);
		slot.usageProgressNotEnoughStyle = Style("Usage Not Enough", 0, 12);
		slot.buyButtonStyle = Style("Buy Button", 0, 32);

		GuiBottomPanel bottom = Panel<GuiBottomPanel>(go);
		bottom.panelTexture = Tex("panel");
		bottom.panelLeftRect = new Rect(8, 0, 300, 80);
		bottom.panelRightRect = new Rect(0, 0, 520, 80);
		bottom.homeButtonTexture = Tex("button_gohome");
		bottom.islandButtonTexture = Tex("button_goisland");
		bottom.buttons = new[] {
			new GuiBottomButton { name = "coins", isSlot = true, slotItemName = "coin", onTheRightSide = false, content = new GUIContent("0", Tex("coin")) },
			new GuiBottomButton { name = "crystals", isSlot = true, slotItemName = "crystal", onTheRightSide = false, content = new GUIContent("0", Tex("crystal")) },
			BottomButton("goisland"), BottomButton("gohome"), BottomButton("mail", true), BottomButton("dragon", true),
			BottomButton("inventory"), BottomButton("shop"),
			new GuiBottomButton { name = "friends", isSticker = true, content = new GUIContent(Tex("button_friends")) },
		};

		GuiTopPanel top = Panel<GuiTopPanel>(go);
		top.panelRect = new Rect(0, 0, 80, 330);
		top.visibleButton = Style("Top Panel Button", 64, 40);
		top.buttons = new[] {
			new GuiTopButton { name = "sound", onIcon = Tex("button_sound_on"), offIcon = Tex("button_sound_off"), icon = Tex("button_sound_on") },
			new GuiTopButton { name = "music", onIcon = Tex("button_music_on"), offIcon = Tex("button_music_off"), icon = Tex("button_music_on") },
			new GuiTopButton { name = "save", icon = Tex("button_save") },
			new GuiTopButton { name = "quit", icon = Tex("button_quit") },
		};

		GuiActions actions = Panel<GuiActions>(go);
		actions.panelRect = new Rect(0, 0, 400, 90);
		actions.moveButtonTexture = Tex("button_move");
		actions.rotateButtonTexture = Tex("button_rotate");
		actions.packButtonTexture = Tex("button_pack");
		actions.speedUpButtonTexture = Tex("button_speedup");
		actions.upgradeButtonTexture = Tex("button_upgrade");

		GuiExperience experience = Panel<GuiExperience>(go);
		experience.backgroundRect = new Rect(10, 10, 260, 60);
		experience.backgroundTexture = Tex("experience_background");
		experience.playerNameRect = new Rect(80, 10, 180, 24);
		experience.playerLevelRect = new Rect(10, 10, 60, 60);
		experience.playerExperienceRect = new Rect(80, 40, 180, 20);

		GuiQuestProgress progress = Panel<GuiQuestProgress>(go);
		progress.progressTextRect = new Rect(0, 0, 1024, 50);
		progress.showColor = Color.white;
		progress.hideColor = new Color(1, 1, 1, 0);

		GuiQuestsList questsList = Panel<GuiQuestsList>(go);
		questsList.upIcon = Tex("quests_up");
		questsList.downIcon = Tex("quests_down");
		questsList.lineIcon = Tex("quests_line");
		questsList.bookIcon = Tex("book_new");
		questsList.bookClosedIcon = Tex("book");
		questsList.skin = skin;
		questsList.questButtonStyle = Style("Quest Button", 64, 64);

		Panel<GuiHelper>(go).helperTexture = Tex("helper_arrow");
		GuiServices services = Panel<GuiServices>(go);
		foreach (string icon in new[] { "facebookIcon", "likeIcon", "pocketChangeIcon", "adIcon", "videoAdIcon", "coinsIcon", "clockIcon", "firstPurchaseIcon" })
			typeof(GuiServices).GetField(icon).SetValue(services, Tex("service_" + icon.Replace("Icon", string.Empty)));
		Panel<GuiPayments>(go);

		Window<GuiDialog>(go, 560, 380);
		GuiShop shop = Window<GuiShop>(go, 860, 600, "shop", true);
		shop.currentCategory = "FARM";
		shop.categories = new[] { ShopCategory("FARM"), ShopCategory("DECOR"), ShopCategory("ITEMS"), ShopCategory("PAYMENTS") };
		Window<GuiInventory>(go, 800, 520, "inventory", true);
		GuiCraft craft = Window<GuiCraft>(go, 700, 520, "craft", true);
		craft.plusTexture = Tex("plus");
		craft.exactTexture = Tex("exact");
		GuiQuests quests = Window<GuiQuests>(go, 600, 400, "quest");
		quests.questIcon = Tex("quest");
		quests.newQuestIcon = Tex("quest_new");
		quests.completedQuestIcon = Tex("quest_completed");
		GuiMailbox mailbox = Window<GuiMailbox>(go, 800, 520, "mailbox", true);
		mailbox.mailIcon = Tex("button_mail");
		mailbox.mailNewIcon = Tex("button_mail_new");
		Window<GuiRequiredItems>(go, 600, 420, null, true);
		GuiRewards rewards = Window<GuiRewards>(go, 900, 480, "rewards", true);
		rewards.prizeIcon = Tex("prize");
		rewards.promoIcon = Tex("promo");
		GuiLevelUp levelUp = Window<GuiLevelUp>(go, 560, 420, "level_up");
		levelUp.levelUpTitleRect = new Rect(230, 20, 100, 60);
		Window<GuiPromo>(go, 480, 300, "promo");
		GuiSocial social = Window<GuiSocial>(go, 700, 420, "social", true);
		social.facebookFullURL = "https://www.facebook.com/dragonfarm";
		social.facebookShortURL = "fb://page/dragonfarm";
		social.vkURL = "https://vk.com/dragonfarm";
		social.developerURL = "https://evdarel.com";
		social.supportURL = "mailto:support@evdarel.com";
		foreach (string icon in new[] { "fbIcon", "vkIcon", "publisherIcon", "developerIcon", "supportIcon", "inviteIcon", "screenshotIcon" })
			typeof(GuiSocial).GetField(icon).SetValue(social, Tex("social_" + icon.Replace("Icon", string.Empty)));
		Window<GuiBook>(go, 900, 600, "book");
		GuiMap map = Window<GuiMap>(go, 900, 600, "map");
		map.playerMarkerTexture = Tex("map_marker");
		map.buttons = new[] {
			new GuiMapButton { scene = "main", texture = Tex("map_main"), rect = new Rect(100, 200, 200, 160) },
			new GuiMapButton { scene = "island_1", texture = Tex("map_island_1"), rect = new Rect(500, 150, 200, 160), requiredDragonLevel = 1, requiredQuestName = "BOAT" },
		};
		Window<GuiLottery>(go, 600, 400);
		return go;
	}

	static GuiBottomButton BottomButton(string name, bool playerLocationOnly = false)
	{
		return new GuiBottomButton { name = name, playerLocationOnly = playerLocationOnly, content = new GUIContent(Tex("button_" + name)) };
	}

	static GuiShopCategory ShopCategory(string name)
	{
		// Category names are lowercased only for the icon, so "FARM" uses the texture "shop_farm".
		return new GuiShopCategory { name = name, icon = Tex("shop_" + name.ToLower()) };
	}

	// Each window and panel has an object of its own under the GUI object, which broadcasts OnResize.
	static T Panel<T>(GameObject gui) where T : Component
	{
		return Add<T>(Obj(typeof(T).Name, gui));
	}

	/// <summary>
	/// Every window gets the same 1000 by 720 maximum rect. A null icon leaves wndIcon unset, and
	/// otherwise the texture is "window_" plus the icon.
	/// </summary>
	static T Window<T>(GameObject go, float width, float height, string icon = null, bool close = false) where T : GuiWindow
	{
		T w = Panel<T>(go);
		w.wndRect = new Rect(0, 0, width, height);
		w.wndMaxRect = new Rect(0, 0, 1000, 720);
		w.closeButton = close;
		if (icon != null) w.wndIcon = Tex("window_" + icon);
		return w;
	}

	static GameObject BuildControl()
	{
		GameObject go = Obj("Control");
		Control control = Add<Control>(go);
		// Clicks hit only the Clickable layer; movement and placement use Ground, and boarded
		// movement uses Water.
		control.clickableMask = 1 << Clickable;
		control.groundMask = 1 << Ground;
		control.moveMask = 1 << Ground;
		control.moveTargetMask = 1 << Ground;
		control.moveTargetBoardedMask = 1 << Water;
		control.moveTargetRoadMask = 1 << Ground;
		Add<ControlUseTarget>(go);
		GameObject grid = Obj("Grid", go, 0, 0.02f, 0);
		// The grid is scaled 20 by 20, raised 0.02 above the ground, and has its renderer off
		// until something enables it.
		grid.transform.localScale = new Vector3(20, 1, 20);
		Shape(grid, "grid", false);
		Add<ControlMoveTarget>(go).grid = grid;
		return go;
	}

	static GameObject BuildSelector()
	{
		GameObject go = Obj("Selector");
		ControlSelector selector = Add<ControlSelector>(go);
		selector.mark = Obj("Mark", go);
		Shape(selector.mark, "selector", false);
		selector.markDefaultMaterial = Mat("selector");
		selector.markWrongMaterial = Mat("selector_wrong");
		selector.labelName = Label(go, "LabelName");
		selector.labelHint = Label(go, "LabelHint");
		selector.labelTime = Label(go, "LabelTime");
		selector.labelIcon = Obj("LabelIcon", go);
		Shape(selector.labelIcon, "label_icon", false);
		return go;
	}

	static GameObject BuildCanvas()
	{
		GameObject go = Obj("UICanvas");
		UICanvas canvas = Add<UICanvas>(go);
		// The positions use Screen.width and Screen.height at build time and are not updated if
		// the screen size changes.
		canvas.inventoryButton = Obj("InventoryButton", go, Screen.width - 120, 40, 0).transform;
		canvas.playerExperienceBar = Obj("ExperienceBar", go, 150, Screen.height - 40, 0).transform;
		GameObject events = Obj("EventSystem", go);
		canvas.eventSystem = Add<EventSystem>(events);
		return go;
	}
}
