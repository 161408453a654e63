// Stands in for the Unity engine: Transform and RectTransform (hierarchy, local and world placement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each transform stores its local position, rotation and scale plus a parent link and a child
	/// list. World values are computed on every read by walking up the parents, and world writes
	/// are turned back into local ones. SetParent keeps both children lists in step and tells the
	/// host when the object's active-in-hierarchy state changes.
	/// </summary>
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		// ---- hierarchy ----
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			for (Transform a = p; a != null; a = a._parent) if (a == this) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) { p.children.Add(this); gameObject.persistent = false; }
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) EngineHost.Activated(gameObject);
			else if (wasActive && !nowActive) EngineHost.Deactivated(gameObject);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		// ---- placement ----
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized(); } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation, whereas Unity's lossyScale
			// takes the parents' rotations into account.
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(_localRotation) * (v - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Rotate(float x, float y, float z) { localRotation = _localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 1E-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Called when AddComponent<RectTransform>() replaces the plain Transform.
		internal RectTransform MakeRect()
		{
			if (this is RectTransform r) return r;
			RectTransform rt = new RectTransform();
			rt.gameObject = gameObject;
			rt._localPosition = _localPosition; rt._localRotation = _localRotation; rt._localScale = _localScale;
			rt._parent = _parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = rt;
			rt.children = children;
			foreach (Transform c in children) c._parent = rt;
			children = new List<Transform>();
			_parent = null;
			gameObject.components[0] = rt;
			destroyed = true;
			return rt;
		}
	}

	// UI placement: anchoredPosition is the local x, y (anchors and pivot in the middle, as the game's
	// layouts assume); position is the world (screen) position used by hit tests.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(_localPosition.x, _localPosition.y); }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}
	}

	public class UnityException : Exception { public UnityException(string m) : base(m) { } }
}
