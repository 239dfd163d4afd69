// The game's prefab assets: one for each entity of the entities table, the dropped item icons, the
// effects and one for each scene type.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Pathfinding;
using Path = System.IO.Path;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
	/// <summary>
	/// Builds every prefab the scene needs and keys it the way BuildGame and the scenes look it up.
	/// Entity prefabs are keyed "entities/NAME.prefab", and BuildGame embeds only the keys with
	/// that prefix in AssetsPackage. The rest use plain names: "item", "drop_item", the effects and
	/// the four scene types.
	/// </summary>
	static Dictionary<string, GameObject> BuildPrefabs(string dataDir)
	{
		Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		// The first tab-separated column is the entity name. A row is skipped if that name is
		// empty, is the header "name", starts with "-" or contains "//". For example, a row
		// "tree\t..." yields the key "entities/tree.prefab". Icons in SceneBuilder applies the
		// same filter, so each entity also gets an icon path.
		foreach (string line in File.ReadAllLines(Path.Combine(dataDir, "entities.tsv"))) {
			string name = line.Split('\t')[0];
			if (name == string.Empty || name == "name" || name.StartsWith("-") || name.Contains("//")) continue;
			// A name that appears twice still runs EntityPrefab twice, but the later prefab
			// replaces the earlier one in the dictionary.
			prefabs["entities/" + name + ".prefab"] = EntityPrefab(name);
		}

		GameObject item = Prefab("item");
		Shape(item, "item");
		// The count label is a child "Count" whose renderer Label leaves disabled, so the screen
		// command does not print it until something enables that renderer.
		Add<GameItemDrop>(item).label = Label(item, "Count");
		prefabs["item"] = item;

		GameObject drop = Prefab("drop_item");
		Add<Button>(drop);
		Add<Animator>(drop);
		UIDropItem dropItem = Add<UIDropItem>(drop);
		// This fetches the Button added two lines up, which is why that Add comes first.
		dropItem.buttonUI = drop.GetComponent<Button>();
		dropItem.iconUI = Add<RawImage>(Obj("Icon", drop));
		dropItem.textUI = Add<Text>(Obj("Count", drop));
		prefabs["drop_item"] = drop;

		GameObject magic = Effect("magic");
		AnimatedSpriteSheet sheet = Add<AnimatedSpriteSheet>(magic);
		// The sprite sheet's materialName "magic" matches the cached material that Effect("magic")
		// gave the renderer.
		sheet.animations = new[] { new AnimatedSprite { materialName = "magic", uvTileX = 4, uvTileY = 4, fps = 16 } };
		prefabs["magic"] = magic;
		prefabs["destroy"] = Effect("destroy");
		GameObject lightning = Effect("lightning");
		Animation(lightning, "lightning_strike");
		AnimationOptions options = Add<AnimationOptions>(lightning);
		// Anim returns the same cached clip that Animation added on the line above, because Asset
		// caches clips by type and name.
		options.anim = Anim("lightning_strike");
		options.wrap = WrapMode.Once;
		prefabs["lightning"] = lightning;
		prefabs["storm"] = Effect("storm");

		// These keys must equal the SceneType names in BuildGame and the targetScene strings set
		// on BoatFly and EntityTeleport below.
		prefabs["start"] = StartScene();
		prefabs["main"] = MainScene();
		prefabs["island_1"] = IslandScene();
		prefabs["dungeon"] = DungeonScene();
		return prefabs;
	}

	static GameObject Effect(string name)
	{
		GameObject go = Prefab(name);
		Shape(go, name);
		return go;
	}

	static GameObject EntityPrefab(string name)
	{
		// "man" goes on PlayerLayer and every other entity on Clickable. Clickable is the layer
		// selected by Control.clickableMask and by the AstarPath obstacleMask.
		GameObject go = Prefab(name, name == "man" ? PlayerLayer : Clickable);
		Add<Entity>(go);
		// Every entity starts with these values. The cases below turn movable, packable and the
		// other flags on for the entities that need them.
		EntityControl control = Add<EntityControl>(go);
		control.minClickDistance = 1.5f;
		control.movable = false;
		// "man" gets no EntityState, EntityView or shape of its own; its looks come from the male
		// and female bodies. View and any GetComponent<EntityView> therefore need a name other
		// than "man".
		if (name != "man") {
			Add<EntityState>(go);
			Add<EntityView>(go);
			Shape(go, name);
		}
		// The fence gets a capsule, which its case shapes. Every other entity gets a unit box with
		// its centre at y 0.5, so the box spans y 0 to 1 and sits on the object's origin.
		Collider collider = name == "fence" ? (Collider)Add<CapsuleCollider>(go) : Box(go, new Vector3(0, 0.5f, 0), Vector3.one);

		switch (name) {
		case "man":
			// The player walks at 1.2 and the woman at 0.8; Character gives both a run speed of 3.
			Character(go, 1.2f);
			PlayerCharacterCustomize customize = Add<PlayerCharacterCustomize>(go);
			customize.customizePicture = Tex("dialog_gender");
			customize.maleBody = Obj("MaleBody", go);
			Shape(customize.maleBody, "man_body");
			customize.maleAnimator = Animation(customize.maleBody, "idle", "walk", "run", "action", "chop", "dig", "harvest", "feed", "sit", "talk", "level_up");
			customize.maleToolsParent = Obj("MaleHand", customize.maleBody).transform;
			customize.femaleBody = Obj("FemaleBody", go);
			Shape(customize.femaleBody, "woman_body");
			customize.femaleAnimator = Animation(customize.femaleBody, "idle", "walk", "run", "action", "chop", "dig", "harvest", "feed", "sit", "talk", "level_up");
			customize.femaleToolsParent = Obj("FemaleHand", customize.femaleBody).transform;
			// The tools hang under MaleHand only, so FemaleHand has no tool children.
			customize.toolsParent = Obj("Tools", customize.maleToolsParent.gameObject).transform;
			// Each tool's visibleAnimation (chop, dig, harvest) is also a clip name added to both
			// body animations above.
			Tool(customize.toolsParent.gameObject, "axe", "chop");
			Tool(customize.toolsParent.gameObject, "pickaxe", "dig");
			Tool(customize.toolsParent.gameObject, "basket", "harvest");
			break;
		case "woman":
			Character(go, 0.8f);
			Add<WomanActions>(go);
			break;
		case "strawberry_bed":
			control.movable = true;
			control.packable = true;
			// Each EntityViewState pairs a state name with start, wait and end materials. Growing
			// moves from seeds to green, and "ripe" uses the ripe material throughout.
			View(go, new EntityViewState { stateName = "grow", updateMaterials = true, startMaterial = Mat("strawberry_seeds"), waitMaterial = Mat("strawberry_green"), endMaterial = Mat("strawberry_green") },
				new EntityViewState { stateName = "ripe", updateMaterials = true, startMaterial = Mat("strawberry_ripe"), waitMaterial = Mat("strawberry_ripe"), endMaterial = Mat("strawberry_ripe") });
			break;
		case "tree":
			control.height = 2.5f;
			control.selectorScale = 1.5f;
			View(go, new EntityViewState { stateName = "grown", updateMaterials = true, endMaterial = Mat("tree") },
				new EntityViewState { stateName = "stump", updateMaterials = true, startMaterial = Mat("tree_stump"), waitMaterial = Mat("tree_sapling"), endMaterial = Mat("tree_sapling") });
			// This is the same state name as the second view state, "stump".
			Add<UpdateEntitiesEventOnState>(go).stateName = "stump";
			break;
		case "workbench":
			Helper helper = Add<Helper>(go);
			helper.arrow = Obj("Arrow", go, 0, 2, 0);
			Shape(helper.arrow, "helper_arrow", false);
			helper.requiredQuestName = "BOAT";
			helper.showItemName = "wood";
			helper.showItemCount = 5;
			helper.hideItemName = "boat";
			helper.hideItemCount = 1;
			break;
		case "mailbox":
			// One bubble prefab is made for each mailbox row. It is inactive and placed at a fixed
			// world position rather than under the mailbox.
			GameObject bubble = Prefab("bubble");
			bubble.SetActive(false);
			bubble.transform.position = new Vector3(1, 1.5f, 4);
			Shape(bubble, "bubble");
			Add<BubbleFly>(bubble).randomColors = new[] { new Color(1, 0.8f, 0.8f), new Color(0.8f, 0.9f, 1), new Color(0.9f, 1, 0.8f) };
			Add<Mailbox>(go).bubblePrefab = bubble;
			View(go, new EntityViewState { stateName = "new", updateMaterials = true, endMaterial = Mat("mailbox_new") },
				new EntityViewState { stateName = "open", updateMaterials = true, endMaterial = Mat("mailbox_open") },
				new EntityViewState { stateName = "empty", updateMaterials = true, endMaterial = Mat("mailbox") },
				new EntityViewState { stateName = "sent", updateMaterials = true, startMaterial = Mat("mailbox"), waitMaterial = Mat("mailbox"), endMaterial = Mat("mailbox") },
				new EntityViewState { stateName = "repair", updateMaterials = true, endMaterial = Mat("mailbox_broken") });
			break;
		case "bed":
			Add<BedSleep>(go);
			break;
		case "egg":
			DragonAdd add = Add<DragonAdd>(go);
			add.dragonSpawn = Obj("DragonSpawn", go, 1, 0, 0).transform;
			ChangeStateOnQuest onQuest = Add<ChangeStateOnQuest>(go);
			onQuest.requiredQuestName = "MAIN_EGG";
			onQuest.stateName = "disable";
			// This relies on the EntityView added earlier for every name except "man".
			go.GetComponent<EntityView>().visibleStateName = "hatch";
			break;
		case "dragon":
			control.onClickEvent = false;
			control.height = 2f;
			control.selectorScale = 2f;
			GameObject model = Obj("Model", go);
			Add<DragonControl>(go);
			DragonCustomize dragon = Add<DragonCustomize>(go);
			// The bones hang under Root, Root and Mesh under Model, and Model under the entity, so
			// scaling Root also scales the other bones.
			dragon.mesh = Obj("Mesh", model);
			Shape(dragon.mesh, "dragon_skin");
			dragon.rootBone = Obj("Root", model);
			dragon.headBone = Obj("Head", dragon.rootBone);
			dragon.elbowLeftBone = Obj("ElbowLeft", dragon.rootBone);
			dragon.elbowRightBone = Obj("ElbowRight", dragon.rootBone);
			dragon.costumes = new[] { new DragonCostume { name = "dragon_costume", dragonLevel = 1, rootScale = Vector3.one, headScale = Vector3.one, elbowsScale = new Vector3(1.3f, 1.3f, 1.3f),
				mainMaterial = Mat("dragon_costume_main"), backMaterial = Mat("dragon_costume_back"), eyesMaterial = Mat("dragon_costume_eyes"), hornsMaterial = Mat("dragon_costume_horns") } };
			// Flying and idle clips go on the Model child, not on the entity itself.
			Add<DragonFly>(go).animation = Animation(model, "fly", "idle");
			Add<DragonState>(go);
			Obj("DragonSit", model, 0, 1, 0);
			break;
		case "boat":
			control.onClickEvent = false;
			control.boarded = true;
			// "BoatPoint" names the object that MainScene places at (0, 0, -22).
			go.GetComponent<Entity>().spawnPointName = "BoatPoint";
			BoatFly fly = Add<BoatFly>(go);
			fly.targetScene = "island_1";
			fly.requiredStateName = "ready";
			Obj("BoatSit", go, 0, 0.3f, 0);
			break;
		case "start_boat":
			control.onClickEvent = false;
			BoatFirstFly first = Add<BoatFirstFly>(go);
			// The boat's own camera sits at local (-6, 4, -6), tilted by 25 and turned by 45
			// degrees. It is created inactive, and first.cam holds its Camera.
			GameObject cam = Obj("BoatCamera", go, -6, 4, -6);
			cam.SetActive(false);
			cam.transform.localEulerAngles = new Vector3(25, 45, 0);
			first.cam = Add<Camera>(cam);
			first.requiredStateName = "ready";
			// This is a separate cached material, "sky_storm", not the "sky_start" skybox that
			// ScenePrefab gives the start scene.
			first.skyStorm = Mat("sky_storm");
			Obj("BoatSit", go, 0, 0.3f, 0);
			break;
		case "teleport":
			// Both "teleport" and "mine_enter_room" send the player to the "dungeon" scene type.
			Add<EntityTeleport>(go).targetScene = "dungeon";
			break;
		case "mine_enter_room":
			Add<EntityTeleport>(go).targetScene = "dungeon";
			break;
		case "mine_wall":
			control.height = 1.5f;
			// These are entity names. Both appear in this switch or in the scene lists, and
			// "mine_wall" is the name DungeonScene gives the generator for walls.
			Add<MineWall>(go).entities = new[] { "mine_enter_room", "rock" };
			break;
		case "fence":
			control.movable = true;
			control.packable = true;
			// The cast holds because the collider line above makes a CapsuleCollider only for
			// "fence".
			CapsuleCollider capsule = (CapsuleCollider)collider;
			capsule.center = new Vector3(0, 0.5f, 0);
			capsule.height = 1;
			// Both rotations share the one capsule, turned about Y only. At 0 degrees its centre
			// is (0, 0.5, 0), and at 90 degrees it shifts to (0, 0.5, 0.1).
			control.rotations = new[] { Rotation(capsule, 0, new Vector3(0, 0.5f, 0)), Rotation(capsule, 90, new Vector3(0, 0.5f, 0.1f)) };
			RandomDiffuse diffuse = Add<RandomDiffuse>(go);
			diffuse.colors = new[] { Color.white, new Color(0.9f, 0.8f, 0.7f) };
			break;
		}
		return go;
	}

	static void Character(GameObject go, float walkSpeed)
	{
		// Walking characters get a Seeker for path requests and an Animator on a child named
		// "Animator".
		CharacterControl character = Add<CharacterControl>(go);
		character.walkSpeed = walkSpeed;
		character.runSpeed = 3f;
		Add<Seeker>(go);
		character.animator = Add<Animator>(Obj("Animator", go));
	}

	static void Tool(GameObject parent, string name, string animation)
	{
		GameObject tool = Obj(name, parent);
		Shape(tool, "tool_" + name);
		Add<PlayerCharacterTool>(tool).visibleAnimation = animation;
	}

	static void View(GameObject go, params EntityViewState[] states)
	{
		// This overwrites any earlier view states and needs the EntityView that EntityPrefab adds
		// to every name except "man".
		go.GetComponent<EntityView>().viewStates = states;
	}

	static EntityControlRotation Rotation(Collider collider, float angle, Vector3 center)
	{
		return new EntityControlRotation { angles = new Vector3(0, angle, 0), colliders = new[] { new EntityControlCollider { colliderObject = collider, center = center } } };
	}

	// A scene prefab: its Scene with the entities it starts with, the ground and a spawn point.
	static GameObject ScenePrefab(string name, float size, params string[] entities)
	{
		GameObject go = Prefab(name);
		Scene scene = Add<Scene>(go);
		scene.ambient = new Color(0.5f, 0.5f, 0.5f);
		scene.skybox = Mat("sky_" + name);
		StringBuilder list = new StringBuilder("[");
		// The entities come in triples of name, X and Z, and a trailing incomplete group is
		// dropped. For example, ("tree", "-4", "4") becomes
		// {"scene":"scene","asset":"tree","positionX":-4,"positionY":0,"positionZ":4}. X and Z are
		// inserted unquoted, so they must be valid JSON numbers; with no entities the list is
		// "[]".
		for (int i = 0; i + 2 < entities.Length; i += 3) {
			if (i > 0) list.Append(',');
			list.Append("{\"scene\":\"scene\",\"asset\":\"" + entities[i] + "\",\"positionX\":" + entities[i + 1] + ",\"positionY\":0,\"positionZ\":" + entities[i + 2] + "}");
		}
		scene.entitiesList = list.Append(']').ToString();
		GameObject ground = Obj("Ground", go, 0, 0, 0, Ground);
		// The ground box is size by 0.2 by size with its centre at y -0.1, so its top face lies at
		// y 0. It is on the Ground layer that the Control masks select.
		Box(ground, new Vector3(0, -0.1f, 0), new Vector3(size, 0.2f, size));
		Shape(ground, "ground_" + name);
		// The spawn point starts at the scene origin, and StartScene moves it afterwards.
		Obj("SpawnPoint", go);
		return go;
	}

	static GameObject Sea(GameObject scene, float z)
	{
		// The water box is 50 wide and 16 deep around z, on the Water layer that
		// moveTargetBoardedMask selects. With z -28 it spans z -36 to -20, which contains
		// BoatPoint at -22.
		GameObject water = Obj("Water", scene, 0, -0.05f, z, Water);
		Box(water, Vector3.zero, new Vector3(50, 0.1f, 16));
		Shape(water, "water");
		return water;
	}

	static GameObject StartScene()
	{
		// The start boat is at (0, -10). The sea at z -18 spans z -26 to -10, so the boat sits at
		// its near edge.
		GameObject go = ScenePrefab("start", 24, "start_boat", "0", "-10", "tree", "-4", "4", "tree", "4", "5");
		go.transform.Find("SpawnPoint").localPosition = new Vector3(0, 0, -3);
		Sea(go, -18);
		GameObject clouds = Obj("clouds", go, 0, 10, 10);
		GameObject cloud = Prefab("cloud");
		Shape(cloud, "clouds");
		// The cloud prefab is made here and handed to the spawner on the inactive "clouds" object,
		// 10 units up.
		Add<PrefabSpawner>(clouds).prefab = cloud;
		return go;
	}

	static GameObject MainScene()
	{
		GameObject go = ScenePrefab("main", 40, "woman", "3", "1", "workbench", "-3", "2", "mailbox", "1", "4", "bed", "-4", "-2",
			"egg", "4", "-3", "tree", "-5", "5", "rock", "5", "5", "teleport", "7", "-6");
		Add<BoatSetup>(go).requiredQuestName = "BOAT";
		Obj("GiftPoint", go, -2, 0, -4);
		Obj("BoatPoint", go, 0, 0, -22);
		Sea(go, -28);
		GameObject windmill = Obj("Windmill", go, -8, 0, 8);
		Shape(windmill, "windmill");
		Animation(windmill, "windmill_turn");
		AnimationOptions options = Add<AnimationOptions>(windmill);
		options.anim = Anim("windmill_turn");
		options.wrap = WrapMode.Loop;
		// The windmill clip loops, with randomTime set on its AnimationOptions.
		options.randomTime = true;
		GameObject flowers = Obj("Flowers", go, 2, 0, -5);
		Shape(flowers, "flowers");
		Add<RandomVisible>(flowers).chance = 30;
		RandomDiffuse diffuse = Add<RandomDiffuse>(flowers);
		diffuse.materials = new[] { Mat("flowers_red"), Mat("flowers_yellow") };
		return go;
	}

	static GameObject IslandScene()
	{
		GameObject go = ScenePrefab("island_1", 24, "tree", "-3", "3", "tree", "3", "3", "rock", "0", "5");
		GameObject cat = Obj("Cat", go, 2, 0, -2);
		Shape(cat, "cat");
		// The cat is tied to the "ISLAND_1_BOAT" quest, unlike the "BOAT" quest used by the main
		// scene and the workbench.
		Add<CatSpawn>(cat).requiredQuestName = "ISLAND_1_BOAT";
		GameObject sign = Obj("Sign", go, -2, 0, -2);
		Shape(sign, "sign");
		Add<ChangeRotation>(sign).rotation = new Vector3(0, 30, 0);
		return go;
	}

	static GameObject DungeonScene()
	{
		GameObject go = ScenePrefab("dungeon", 40);
		Dungeon dungeon = Add<Dungeon>(go);
		GameObject cam = Obj("DungeonCamera", go);
		cam.SetActive(false);
		dungeon.cam = Add<Camera>(cam);
		// The dungeon camera starts inactive with a third-person offset of (-4, 7, -4).
		// ScreenPoint in Program uses GameCamera.current only while that camera's object is
		// active.
		Add<CameraThirdPerson>(cam).relativePosition = new Vector3(-4, 7, -4);
		dungeon.manLight = Obj("ManLight", go, 0, 3, 0).transform;
		GameObject generator = Obj("Generator", go, -12, 0, -12);
		DungeonGenerator dg = Add<DungeonGenerator>(generator);
		// The generator gets two sets: three small rooms on straight corridors, and four medium
		// rooms on winding ones.
		dg.sets = new[] {
			new DungeonGeneratorSet { dungeonSize = coDungeonGenerator.enDungeonSize.Small, corridors = coDungeonGenerator.enCorridors.Straight, roomSize = coDungeonGenerator.enRoomSize.Small, roomCount = 3 },
			new DungeonGeneratorSet { dungeonSize = coDungeonGenerator.enDungeonSize.Small, corridors = coDungeonGenerator.enCorridors.Winding, roomSize = coDungeonGenerator.enRoomSize.Medium, roomCount = 4 },
		};
		dg.wallEntityName = "mine_wall";
		return go;
	}
}
