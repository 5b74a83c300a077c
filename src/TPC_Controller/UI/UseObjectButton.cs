/*
 * A UI button that starts its assigned interaction when clicked and, on each physics step, moves
 * to the screen position of that interaction's target object.
 */
using UnityEngine;
using UnityEngine.UI;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller.UI
{
    public class UseObjectButton : MonoBehaviour
    {
        Interaction _interaction = null;
        public Interaction InteractionOnClick { get { return _interaction; } set { _interaction = value; } }
        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }
        void OnClick()
        {
            if (_interaction == null)
                return;
            _interaction.Start();
        }
        private void FixedUpdate()
        {
            // Skipped when there is no interaction or no camera tagged as main.
            if (_interaction == null || Camera.main == null)
                return;
            transform.position = Camera.main.WorldToScreenPoint(_interaction.SubmessiveObject.ObjTransform.position);
        }
    }
}
