/*
 * Boots the game and moves it between scenes. Start stores the singleton and runs StartGame.
 * StartGame waits for Mage.Init, then loads the profile, player data and character. It then loads
 * the start scene for a new profile or main otherwise, and only after that turns on the GUI, input
 * and services and raises GameLoadedEvent. ChangeScene disables control, shows a loading screen,
 * loads the scene and rebuilds the pathfinding grid. The two grid helpers share the static
 * updateGridNow flag, so a request made while a rebuild is pending is dropped, not queued.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the static grid helpers start their coroutines on it, so they need Start to
	/// have run first.
	/// </summary>
	public static Game instance = null;
	private bool servicesLoaded;
	public string defaultProfileName = "player";
	public string profileName = "player";
	[System.NonSerialized] public bool firstGame = true;
	public static bool loaded;
	public static CallbackVoid StartChangeSceneEvent;
	public static CallbackVoid ChangeSceneEvent;
	public static CallbackVoid GameLoadedEvent;
	/// <summary>
	/// True until the first ChangeScene finishes. While it is true, ChangeScene skips its waits,
	/// does not hide the loading screen, re-enable control or check new quests, and leaves the hide
	/// and enable to StartGame.
	/// </summary>
	private bool firstLoad = true;
	private static bool updateGridNow;

	void Start()
	{
		instance = this;
		// Outside the editor the inspector value is replaced by defaultProfileName, so a custom
		// profile name only applies in the editor.
		if (!Application.isEditor) profileName = defaultProfileName;
		StartCoroutine(StartGame());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    public IEnumerator StartGame()
    {
		yield return StartCoroutine(Mage.Init());
		// A profile that fails to load counts as a first game and sends the player to the start
		// scene.
		firstGame = !Profile.Load(profileName);
		Player.Unserialize();
		yield return new WaitForEndOfFrame();
		PlayerItems.Unserialize();
		PlayerCharacter.Load();
		if (firstGame) {
			yield return StartCoroutine(ChangeScene("start", "SpawnPoint"));
		} else {
			yield return StartCoroutine(ChangeScene("main", "SpawnPoint"));
		}
		PlayerQuests.Unserialize();
		GuiChangeScreen.Hide();
		yield return new WaitForSeconds(0.3f);
		Gui.Display();
		Control.Enable();
		Payments.Init();
		GameDefender.Init();
		loaded = true;
		if (GameLoadedEvent != null) GameLoadedEvent();
	}

	public IEnumerator ChangeScene(string sceneName = "main", string spawnPoint = "SpawnPoint")
	{
		if (StartChangeSceneEvent != null) StartChangeSceneEvent();
		Control.Disable();
		Gui.display = false;
		Texture2D sceneIcon = null;
		SceneType sceneType = Scenes.GetSceneType(sceneName);
		if (sceneType != null) sceneIcon = sceneType.icon;
		GuiChangeScreen.Show(sceneIcon);
		if (!firstLoad) yield return new WaitForSeconds(0.4f);
		// The handler is removed before loading and re-added after the first rebuild, so entity
		// updates during the load start no rebuild and the handler is never subscribed twice.
		Entities.OnEtitiesUpdateEvent -= UpdatePathGrid;
		yield return instance.StartCoroutine(Scenes.LoadScene(sceneName, null, "scenes"));
		if (Scenes.loadedSceneName == "dungeon") {
			DungeonGenerator.Init();
			yield return new WaitForSeconds(0.1f);
		}
		UpdatePathGrid();
		Entities.OnEtitiesUpdateEvent += UpdatePathGrid;
		PlayerCharacter.SetToSpawnPoint(spawnPoint);
		if (!firstLoad) {
			GuiChangeScreen.Hide();
			yield return new WaitForSeconds(0.4f);
			PlayerQuests.CheckNewQuests();
		}
		if (!firstLoad) Control.Enable();
		Gui.display = true;
		firstLoad = false;
		if (ChangeSceneEvent != null) ChangeSceneEvent();
		yield return new WaitForSeconds(0.1f);
		if (sceneName == "main") {
			GameRewards.Check();
			// LoadServices sets servicesLoaded at once, so services reload only on the first
			// arrival in main.
			if (!servicesLoaded) StartCoroutine(LoadServices());
		}
	}

	public IEnumerator LoadServices()
	{
		servicesLoaded = true;
		yield return new WaitForSeconds(0.5f);
		Chartboost.Reload(10f);
		UnityAdsService.Reload(60);
	}

	public static void UpdatePathGrid()
	{
		if (updateGridNow) return;
		updateGridNow = true;
		instance.StartCoroutine(YieldUpdatePathGrid(Vector3.zero));
	}

	public static void UpdatePathGridAtPosition(Vector3 position)
	{
		if (updateGridNow) return;
		updateGridNow = true;
		instance.StartCoroutine(YieldUpdatePathGrid(position));
	}

	/// <summary>
	/// Waits two frames before the update and one after it before clearing the flag. Vector3.zero
	/// means a full rebuild of a 150 by 10 by 150 box around the origin, so a real position exactly
	/// at the origin also gets the full rebuild. Any other position updates only a 10 by 5 by 10
	/// box around it.
	/// </summary>
	public static IEnumerator YieldUpdatePathGrid(Vector3 position)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (position == Vector3.zero) {
			AstarPath.active.UpdateGraphs(new Bounds(Vector3.zero, new Vector3(150, 10, 150)));
		} else {
			AstarPath.active.UpdateGraphs(new Bounds(position, new Vector3(10, 5, 10)));
		}
		yield return new WaitForEndOfFrame();
		updateGridNow = false;
	}
}
