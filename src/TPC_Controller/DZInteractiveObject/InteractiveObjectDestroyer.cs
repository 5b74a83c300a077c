/*
 * Forwards the destruction of its GameObject to the assigned InteractiveObject's Destroy, so
 * IntrObject must be set before the component is destroyed.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class InteractiveObjectDestroyer : MonoBehaviour
	{
		private InteractiveObject _intrObject;

		public InteractiveObject IntrObject
		{
			get
			{
				return this._intrObject;
			}
			set
			{
				this._intrObject = value;
			}
		}

		private void OnDestroy()
		{
			this._intrObject.Destroy();
		}
	}
}
