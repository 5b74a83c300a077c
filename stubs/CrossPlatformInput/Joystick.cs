// Stand-in for Standard Assets' Joystick: a plain component holding its movement range.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick : MonoBehaviour
	{
		public int MovementRange = 100;
	}
}
