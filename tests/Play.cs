// Drives the host's scene through the player loop in simulated time, as a player would.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static string save;

	// A new game: an empty save folder, the scene built, run until the game has loaded.
	public static void NewGame()
	{
		save = Path.Combine(Path.GetTempPath(), "program-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		Start();
	}

	// The game started again on the same save folder, as a player does after quitting.
	public static void Restart()
	{
		PlayerPrefs.Save();
		Start();
	}

	static void Start()
	{
		PlayerLoop.realTime = false;
		PlayerLoop.Clear();
		FreshStatics();
		Application.persistentDataPath = save;
		SceneBuilder.Build(SceneBuilder.FindDataDir());
		for (int i = 0; i < 600 && !Game.loaded; i++) PlayerLoop.Frame();
		Assert.True(Game.loaded, "the game did not load");
		Run(1f);
	}

	static System.Collections.Generic.Dictionary<FieldInfo, object> initialStatics;

	// A new process starts with the game's statics at their initial values: those first seen that are
	// null (events, loaded names, instances), values or strings are set back to them.
	static void FreshStatics()
	{
		if (initialStatics == null) {
			initialStatics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (System.Type type in typeof(Game).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
						object value = field.GetValue(null);
						if (!field.IsLiteral && !field.IsInitOnly && (value == null || value is string || field.FieldType.IsValueType)) initialStatics[field] = value;
					}
		}
		foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
	}

	public static void Run(float seconds)
	{
		PlayerLoop.Run(seconds);
	}

	// Presses a button by its text or image name and lets the game answer.
	public static void Press(string label)
	{
		Assert.True(GUIScreen.Press(label), "no enabled button " + label + " on the screen:\n" + Screen());
		Run(0.3f);
	}

	public static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		PlayerLoop.Tap(new Vector2(p.x, p.y));
		Run(0.3f);
	}

	public static bool Shows(string text)
	{
		return GUIScreen.controls.Any(c => (c.text != null && c.text.Contains(text)) || c.image == text);
	}

	public static GUIScreen.Control Control(string text)
	{
		return GUIScreen.controls.FirstOrDefault(c => (c.text != null && c.text.Contains(text)) || c.image == text);
	}

	public static string Screen()
	{
		return string.Join("\n", GUIScreen.controls.Select(c => c.ToString()));
	}
}
