/*
 * A dodge by one Human in a local direction that lasts 0.7 seconds of fixed time. On start it
 * casts rays 1.5 units long from one unit above the origin along the dodge direction. If any hit
 * belongs to a different root object, the dodge is marked failed (chance -1) and no animation
 * plays. Otherwise it fires the "Dodge" trigger and sets the matching dodge animation type. Update
 * breaks the interaction once fixed time passes the exit time, whether or not the dodge succeeded.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class DodgeInteraction : Interaction
	{
		private float _chanceToDodge;
		private const float _duration = 0.7f;
		private Human _hum;
		private Vector3 _direction;

		public float ChanceToDodge
		{
			get
			{
				return this._chanceToDodge;
			}
			set
			{
				if (this._chanceToDodge < 0f)
				{
					return;
				}
				this._chanceToDodge = value;
			}
		}

		/// <summary>
		/// Holds -1 until VirtualStart sets it, so TimeToexit is negative before the dodge starts.
		/// </summary>
		private float _exitTime = -1f;

		public float TimeToexit
		{
			get
			{
				return this._exitTime - Time.fixedTime;
			}
		}

		public DodgeInteraction(Human masterObject, Vector3 direction) : base(masterObject, null)
		{
			this._hum = masterObject;
			this._direction = direction;
		}

		protected override void VirtualStart()
		{
			this._exitTime = Time.fixedTime + DodgeInteraction._duration;
			RaycastHit[] hits = Physics.RaycastAll(this.MasterObject.ObjTransform.position + Vector3.up, this.MasterObject.ObjTransform.TransformDirection(this._direction), 1.5f, 65535);
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit raycastHit = hits[i];
				// Hits on the dodger's own hierarchy are ignored, so its own colliders cannot
				// block the dodge.
				if (!(raycastHit.transform.root == this.MasterObject.ObjTransform.root))
				{
					this._chanceToDodge = -1f;
					return;
				}
			}
			this._hum.Data.AnimatorTPC.SetTrigger("Dodge");
			if (this._hum.Data.CurrentAnimationType != TPC_Animator.AnimationType.none)
			{
				this._hum.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
			}
			// Only the four exact axis vectors map to a dodge animation; any other direction
			// leaves the type at none.
			if (this._direction == Vector3.forward)
			{
				this._hum.Data.CurrentAnimationType = TPC_Animator.AnimationType.dodgeForward;
			}
			else if (this._direction == Vector3.back)
			{
				this._hum.Data.CurrentAnimationType = TPC_Animator.AnimationType.dodgeBack;
			}
			else if (this._direction == Vector3.right)
			{
				this._hum.Data.CurrentAnimationType = TPC_Animator.AnimationType.dodgeRight;
			}
			else if (this._direction == Vector3.left)
			{
				this._hum.Data.CurrentAnimationType = TPC_Animator.AnimationType.dodgeLeft;
			}
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			if (Time.fixedTime > this._exitTime)
			{
				this.Break();
			}
		}
	}
}
