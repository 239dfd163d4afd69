// The host's stand-in for what the Unity editor keeps in a scene file: objects, components with their
// inspector values and the project's placeholder assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class SceneBuilder
{
	public const int Water = 4, Ground = 8, Clickable = 9, PlayerLayer = 10;

	static readonly List<Component> added = new List<Component>();
	static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

	// A child object, parented at once so that it is an asset under an asset and inactive under an
	// inactive root; a root is made inactive until Activate.
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		else go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.layer = layer;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		added.Add(c);
		return c;
	}

	static GameObject Prefab(string name, int layer = 0)
	{
		GameObject go = PlayerLoop.NewPrefab(name);
		go.layer = layer;
		return go;
	}

	// A visible shape: a renderer with a blank material named after what it shows.
	static MeshRenderer Shape(GameObject go, string material, bool enabled = true)
	{
		MeshRenderer r = Add<MeshRenderer>(go);
		r.material = Mat(material);
		r.enabled = enabled;
		return r;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider c = Add<BoxCollider>(go);
		c.center = center;
		c.size = size;
		return c;
	}

	static TextMesh Label(GameObject parent, string name)
	{
		GameObject go = Obj(name, parent);
		Shape(go, "font", false);
		return Add<TextMesh>(go);
	}

	static T Asset<T>(string name, Func<T> make) where T : Object
	{
		Object a;
		if (!assets.TryGetValue(typeof(T).Name + "/" + name, out a) || !a) {
			a = make();
			a.name = name;
			assets[typeof(T).Name + "/" + name] = a;
		}
		return (T)a;
	}

	public static Texture2D Tex(string name) { return Asset(name, () => new Texture2D(64, 64)); }
	public static Material Mat(string name) { return Asset(name, () => new Material(Shader.Find("Diffuse")) { mainTexture = Tex(name) }); }
	static AudioClip Clip(string name, float length = 0.5f) { return Asset(name, () => AudioClip.Create(name, (int)(length * 44100), 1, 44100, false)); }
	static AnimationClip Anim(string name, float length = 1f) { return Asset(name, () => new AnimationClip { length = length }); }

	static Animation Animation(GameObject go, params string[] clips)
	{
		Animation a = Add<Animation>(go);
		foreach (string clip in clips) a.AddClip(Anim(clip), clip);
		return a;
	}

	static GUIStyle Style(string name, float width = 0, float height = 0, int padding = 0)
	{
		return new GUIStyle { name = name, fixedWidth = width, fixedHeight = height, padding = new RectOffset(padding, padding, padding, padding) };
	}

	static RewardItem Reward(string name, int count) { return new RewardItem { name = name, count = count }; }

	static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

	// Unity's serializer never leaves a serialized field null: strings become empty, arrays and lists
	// empty, serializable classes and GUI styles new instances; only object references stay null.
	static void FillSerialized(object target, int depth = 0)
	{
		if (target == null || depth > 6) return;
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object value = f.GetValue(target);
				Type ft = f.FieldType;
				if (value == null) {
					if (ft == typeof(string)) value = string.Empty;
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (Serializable(ft)) value = Activator.CreateInstance(ft);
					if (value != null) f.SetValue(target, value);
				}
				if (value is IList list && !(value is string)) {
					foreach (object item in list) if (item != null && Serializable(item.GetType())) FillSerialized(item, depth + 1);
				} else if (value != null && Serializable(ft)) FillSerialized(value, depth + 1);
			}
		}
	}

	static bool Serializable(Type t)
	{
		return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& !t.IsArray && t.GetConstructor(Type.EmptyTypes) != null;
	}
}
