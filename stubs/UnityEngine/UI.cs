// Stand-in for Unity's uGUI components (UnityEngine.UI) and event system (UnityEngine.EventSystems): state only, nothing is drawn or hit.
namespace UnityEngine.UI
{
	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Button : MonoBehaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable() { current = this; }

		// No pointer is ever over a uGUI element in this stand-in.
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
