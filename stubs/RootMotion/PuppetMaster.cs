// Stand-in for RootMotion.Dynamics PuppetMaster: only looked up by the game, so a plain component.
using UnityEngine;

namespace RootMotion.Dynamics
{
	public class PuppetMaster : MonoBehaviour
	{
	}
}
