// Stand-in for Unity's player loop: runs frames (life cycle, coroutines, OnGUI, destroys) and feeds input for the host and tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static bool realTime;
		public static float step = 1f / 30f;
		public static Action sceneBuilder;
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static double time, fixedTime, levelLoadTime;
		internal static int frameCount;
		internal static bool loadLevel;

		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastReal = -1;

		enum PointerEvent { Down, Up }
		static readonly Queue<(PointerEvent kind, Vector2 at)> pointerQueue = new Queue<(PointerEvent, Vector2)>();
		static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
		static float scrollQueued;
		static Vector2 pointer;
		static TouchPhase phase = TouchPhase.Canceled;

		public static void Frame()
		{
			double dt = step;
			if (realTime) {
				double now = clock.Elapsed.TotalSeconds;
				if (lastReal >= 0) {
					double wait = lastReal + 1.0 / 30 - now;
					if (wait > 0) Thread.Sleep((int)(wait * 1000));
					now = clock.Elapsed.TotalSeconds;
					dt = now - lastReal;
				}
				lastReal = now;
			} else {
				lastReal = -1;
			}
			dt = Math.Min(dt, 1.0 / 3) * Time.timeScale;
			frameCount++;
			time += dt;
			FeedInput();
			foreach (MonoBehaviour b in behaviours.ToArray()) Refresh(b);

			while (fixedTime + Time.fixedDeltaTime <= time + 1e-6) {
				fixedTime += Time.fixedDeltaTime;
				SetTime(fixedTime, Time.fixedDeltaTime);
				CallAll("FixedUpdate", true);
				Coroutine.Resume(0);
			}
			SetTime(time, (float)dt);
			CallAll("Update", true);
			Coroutine.Resume(1);
			CallAll("LateUpdate", false);
			GUIScreen.RunOnGUI(DrawGUI);
			Coroutine.Resume(2);

			var due = destroys.FindAll(d => d.due <= (float)time);
			destroys.RemoveAll(d => d.due <= (float)time);
			foreach (var d in due) DestroyNow(d.obj);
			if (loadLevel) {
				loadLevel = false;
				DestroyScene();
				levelLoadTime = time;
				SetTime(time, (float)dt);
				sceneBuilder?.Invoke();
			}
		}

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end && !quit) Frame();
		}

		public static void PressKey(KeyCode key)
		{
			keyQueue.Enqueue(key);
			GUIScreen.QueueKey(key);
		}

		public static void PointerDown(Vector2 screen) { pointerQueue.Enqueue((PointerEvent.Down, screen)); }

		public static void PointerUp() { pointerQueue.Enqueue((PointerEvent.Up, default(Vector2))); }

		public static void Tap(Vector2 screen)
		{
			PointerDown(screen);
			Frame();
			PointerUp();
			Frame();
		}

		public static void Scroll(float delta) { scrollQueued += delta; }

		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static List<GameObject> VisibleObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in objects) {
				if (go.m_Destroyed || !go.activeInHierarchy || go.isAsset) continue;
				Renderer r = go.GetComponent<Renderer>();
				if (r != null && r.enabled) list.Add(go);
			}
			return list;
		}

		public static void Clear()
		{
			DestroyScene();
			objects.Clear(); // the last build's prefabs go too, as in a new process
			behaviours.Clear();
			destroys.Clear();
			GUIScreen.Clear();
			Coroutine.running.Clear();
			keyQueue.Clear();
			pointerQueue.Clear();
			scrollQueued = 0;
			phase = TouchPhase.Canceled;
			pointer = default(Vector2);
			FeedInput();
			time = fixedTime = levelLoadTime = 0;
			frameCount = 0;
			lastReal = -1;
			quit = loadLevel = false;
			Time.timeScale = 1;
			SetTime(0, 0);
		}

		static void SetTime(double now, float delta)
		{
			Time.time = (float)now;
			Time.deltaTime = delta;
			Time.timeSinceLevelLoad = (float)(now - levelLoadTime);
		}

		static void FeedInput()
		{
			Input.keysDown.Clear();
			Input.keys.Clear();
			if (keyQueue.Count > 0) {
				KeyCode key = keyQueue.Dequeue();
				Input.keysDown.Add(key);
				Input.keys.Add(key);
			}
			Input.scroll = scrollQueued;
			scrollQueued = 0;

			Input.buttonDown = Input.buttonUp = false;
			Vector2 previous = pointer;
			bool held = phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
			TouchPhase next = held ? TouchPhase.Stationary : TouchPhase.Canceled;
			if (pointerQueue.Count > 0) {
				var e = pointerQueue.Dequeue();
				if (e.kind == PointerEvent.Down) {
					pointer = e.at;
					next = held ? (pointer.x != previous.x || pointer.y != previous.y ? TouchPhase.Moved : TouchPhase.Stationary) : TouchPhase.Began;
					Input.buttonDown = !held;
				} else if (held) {
					next = TouchPhase.Ended;
					Input.buttonUp = true;
				}
			}
			phase = next;
			Input.button = phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
			Input.mouse = new Vector3(pointer.x, pointer.y, 0);
			Vector2 delta = phase == TouchPhase.Began ? default(Vector2) : new Vector2(pointer.x - previous.x, pointer.y - previous.y);
			Input.touchList = phase == TouchPhase.Canceled ? new Touch[0] : new[] { new Touch { fingerId = 0, position = pointer, deltaPosition = delta, phase = phase } };
		}

		static void CallAll(string method, bool start)
		{
			if (start) foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.onEnabled || b.m_Destroyed || b.started) continue;
				b.started = true;
				Messages.Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.onEnabled && b.started && !b.m_Destroyed) Messages.Call(b, method);
		}

		static void DrawGUI()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.onEnabled && !b.m_Destroyed) { GUIScreen.BeginOnGUI(); Messages.Call(b, "OnGUI"); }
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and its enabled flag.
		internal static void Refresh(MonoBehaviour b)
		{
			if (Cloner.building > 0 || b.m_Destroyed || b.m_GameObject is null) return;
			GameObject go = b.gameObject;
			bool live = go.activeInHierarchy && !go.isAsset;
			if (b.live && !live) Coroutine.Stop(b, null);
			b.live = live;
			if (live && !b.awoken) {
				b.awoken = true;
				Messages.Call(b, "Awake");
				if (b.m_Destroyed) return;
				live = b.live;
			}
			bool on = live && b.enabled;
			if (on && !b.onEnabled) {
				b.onEnabled = true;
				Messages.Call(b, "OnEnable");
			} else if (!on && b.onEnabled) {
				b.onEnabled = false;
				Messages.Call(b, "OnDisable");
			}
		}

		internal static void Refresh(GameObject go)
		{
			if (Cloner.building > 0 || go.m_Destroyed) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
			var children = new List<GameObject>();
			for (int i = 0; i < go.transform.childCount; i++) children.Add(go.transform.GetChild(i).gameObject);
			foreach (GameObject child in children) Refresh(child);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go) {
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Messages.Call(b, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Remove(c);
				if (!(go.transform.parent is null)) go.transform.SetParent(null, true);
				var gone = new HashSet<GameObject>(all, ReferenceEqualityComparer.Instance);
				objects.RemoveAll(gone.Contains);
				foreach (GameObject g in all) g.m_Destroyed = true;
			} else if (obj is Component comp && !(comp is Transform)) {
				if (comp is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Messages.Call(b, "OnDisable"); }
				comp.gameObject.components.RemoveAll(c => ReferenceEquals(c, comp));
				Remove(comp);
			} else if (!(obj is Transform)) {
				obj.m_Destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, all);
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour b) {
				if (b.awoken && !b.m_Destroyed) Messages.Call(b, "OnDestroy");
				Coroutine.Stop(b, null);
				behaviours.RemoveAll(x => ReferenceEquals(x, b));
			}
			c.m_Destroyed = true;
		}

		static void DestroyScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent is null && !go.asset) DestroyNow(go);
		}
	}
}
