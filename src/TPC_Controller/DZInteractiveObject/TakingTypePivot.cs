/*
 * Marks a transform as the attach point for one taking type, which is the right hand unless set in
 * the inspector.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakingTypePivot : MonoBehaviour
	{
		[SerializeField]
		private TakingTypes _takeType = TakingTypes.inRightHand;

		public TakingTypes TakeType
		{
			get
			{
				return this._takeType;
			}
		}
	}
}
