// Stand-in for UnityEngine's RigidbodyConstraints (flags).
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ,
		FreezeRotation = FreezeRotationX | FreezeRotationY | FreezeRotationZ,
		FreezeAll = FreezePosition | FreezeRotation
	}
}
