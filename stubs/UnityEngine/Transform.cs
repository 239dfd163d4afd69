// Stand-in for Unity's Transform: a hierarchy of local position, rotation and scale, with world values derived through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			for (Transform t = p; !(t is null); t = t.m_Parent)
				if (ReferenceEquals(t, this)) { Debug.LogError("Can't parent a transform to its own child"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!(m_Parent is null)) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (!(p is null)) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.m_Parent is null)) t = t.m_Parent;
				return t;
			}
		}

		// Destroyed children leave the list.
		List<Transform> Children()
		{
			m_Children.RemoveAll(c => c == null);
			return m_Children;
		}

		public int childCount => Children().Count;
		public Transform GetChild(int index) => Children()[index];
		public IEnumerator GetEnumerator() => Children().ToArray().GetEnumerator();

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.Children())
					if (c.name == part) { found = c; break; }
				if (found is null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_Parent is null ? v : m_Parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * ((m_Parent is null ? p : m_Parent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Vector3 position
		{
			get { return m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
	}
}
