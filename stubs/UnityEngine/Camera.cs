// Stand-in for Unity's Camera: a perspective projection from the camera's transform onto the Screen's pixels.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				return null;
			}
		}

		// The camera that is rendering right now: none outside rendering, and nothing renders here.
		public static Camera current => null;

		float TanHalf => System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float Aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;

		// Camera-space direction (z = 1) through a screen pixel.
		Vector3 ViewDirection(Vector3 screen) => new Vector3(
			(2 * screen.x / Screen.width - 1) * TanHalf * Aspect,
			(2 * screen.y / Screen.height - 1) * TanHalf, 1);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = v.z == 0 ? 1e-6f : v.z;
			return new Vector3(
				(v.x / (z * TanHalf * Aspect) + 1) / 2 * Screen.width,
				(v.y / (z * TanHalf) + 1) / 2 * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 d = transform.rotation * ViewDirection(p);
			return new Ray(transform.position + d * nearClipPlane, d);
		}
	}
}
