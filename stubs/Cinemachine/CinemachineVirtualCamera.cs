// Stand-in for Cinemachine's virtual camera: a plain component holding its look-at and follow targets.
using UnityEngine;

namespace Cinemachine
{
	public class CinemachineVirtualCamera : MonoBehaviour
	{
		public Transform LookAt { get; set; }
		public Transform Follow { get; set; }
	}
}
