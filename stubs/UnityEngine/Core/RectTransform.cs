// Stand-in for UnityEngine.RectTransform: anchors, pivot and size plainly held; anchoredPosition is the local x/y.
using System;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;

		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize;
				float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x;
				float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 ps = ParentSize;
			if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - (anchorMax.x - anchorMin.x) * ps.x, sizeDelta.y);
			else sizeDelta = new Vector2(sizeDelta.x, size - (anchorMax.y - anchorMin.y) * ps.y);
		}

		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0f);
			corners[1] = new Vector3(r.xMin, r.yMax, 0f);
			corners[2] = new Vector3(r.xMax, r.yMax, 0f);
			corners[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}

		/// <summary>
		/// Empty in this stub, where rect is worked out afresh on every read; Unity's version
		/// forces the pending rectangle data to be recomputed.
		/// </summary>
		public void ForceUpdateRectTransforms() { }
	}
}
