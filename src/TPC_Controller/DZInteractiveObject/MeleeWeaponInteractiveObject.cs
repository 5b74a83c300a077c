/*
 * Inspector wrapper that builds a MeleeWeapon from its serialized attack and block settings in
 * Awake. It destroys that weapon when the GameObject is destroyed, so the weapon lives exactly as
 * long as the scene object.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MeleeWeaponInteractiveObject : MonoBehaviour
	{
	
		[SerializeField]
		private float _attackDistance = 1.5f;
		
		[SerializeField]
		private float _attackPower = 1f;
		
		[SerializeField]
		private float _attackDuration = 1f;
		
		[SerializeField]
		private float _damageDelay = 1f;
		
		[SerializeField]
		private float _blockAngle = 30f;
		
		[SerializeField]
		private float _blockPower = 1f;

		private InteractiveObject _io;

		private void Awake()
		{
			this._io = new MeleeWeapon(this._attackDistance, this._attackPower, this._attackDuration, this._damageDelay, this._blockAngle, this._blockPower, this.transform, 0f);
		}

		private void OnDestroy()
		{
			this._io.Destroy();
		}
	}
}
