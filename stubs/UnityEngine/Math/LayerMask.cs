// Stand-in for UnityEngine's LayerMask, with a settable table of layer names.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

		// Host/test API: names a layer (0-31), as the project's tag manager would.
		public static void SetLayerName(int layer, string name)
		{
			_names[layer] = name ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(_names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
