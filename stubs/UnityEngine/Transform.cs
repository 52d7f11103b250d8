// Stand-in for UnityEngine.Transform: position, rotation and scale of an object in the tree of its parent and children;
// the world values are computed through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 p = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
			}
			// Moving under a parent that is inactive, or out from under one, flips
			// activeInHierarchy; the callbacks then run for this object and the children that
			// follow it.
			if (was != go.activeInHierarchy)
				HierarchyActiveChanged(!was);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		// Runs the activation callbacks over this object and the children that follow its state.
		internal void HierarchyActiveChanged(bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed)
					continue;
				if (nowActive)
					c.Activate();
				else
				{
					c.Deactivate();
					if (c is MonoBehaviour mb)
						mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in children.ToArray())
				if (child.go.activeSelf)
					child.HierarchyActiveChanged(nowActive);
		}

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform != null ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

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

		public Vector3 lossyScale
		{
			// This stub multiplies the local scales straight down the chain and ignores rotation
			// between levels, so under a rotated, non-uniformly scaled parent it can differ from
			// Unity's lossyScale.
			get { return parentTransform != null ? Scale(parentTransform.lossyScale, localScale) : localScale; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return Matrix4x4.TRS(position, rotation, lossyScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Transform root { get { return parentTransform != null ? parentTransform.root : this; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range gives the List's ArgumentOutOfRangeException in this stub, unlike
		/// Unity, which throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A blank part (see GameObject.blank) holds what is looked up in it: a missing child there is made, blank.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform child = t.children.Find(c => c.name == part);
				if (child == null && t.go.blank)
				{
					child = new GameObject(part, t.go.isAsset) { blank = true }.transform;
					child.SetParent(t, false);
				}
				if ((t = child) == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
				if (t == parent)
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Scale(localScale, p);
			return parentTransform != null ? parentTransform.TransformPoint(q) : q;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null)
				p = parentTransform.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler(eulerAngles);
			else
				rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		// Unity 4's older form: the axis in local space, the angle in radians.
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg); }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
