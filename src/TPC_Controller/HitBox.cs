/*
 * Ties an interactive object to this component's lifetime: whatever SetInteractiveObject stored
 * has Destroy called when this component is destroyed.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class HitBox : MonoBehaviour
    {
        private DZInteractiveObject.InteractiveObject _interObject;
        private void OnDestroy()
        {
            _interObject.Destroy();
        }

        public void SetInteractiveObject(DZInteractiveObject.InteractiveObject interObject)
        {
            _interObject = interObject;
        }
    }
}
