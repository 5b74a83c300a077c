// Stand-in for UnityEngine's Gradient: holds its keys; the key arrays are handed out as copies.
using System;

namespace UnityEngine
{
	[Serializable]
	public class Gradient
	{
		GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientMode mode { get; set; }

		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])_colorKeys.Clone(); }
			set { _colorKeys = (GradientColorKey[])value.Clone(); }
		}

		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
			set { _alphaKeys = (GradientAlphaKey[])value.Clone(); }
		}
	}
}
