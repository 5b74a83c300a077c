/*
 * Common base for on-screen buttons that swap between an active and an inactive image and react to
 * press and release. Start adds an EventTrigger at runtime and routes PointerDown and PointerUp to
 * the virtual BtnDown and BtnUp. Subclasses that override Start must call base.Start, or those
 * handlers never fire. Subclasses set BtnEnable, usually each frame in Update, to pick which image
 * is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TPC_Controller.UI
{
    public class BaseBtnLogic : MonoBehaviour
    {
        [SerializeField]
        Image _activeImage;

        public Image ActiveImage
        {
            get
            {
                return _activeImage;
            }

            set
            {
                _activeImage = value;
            }
        }

        [SerializeField]
        Image _inactiveImage;

        public Image InactiveImage
        {
            get
            {
                return _inactiveImage;
            }

            set
            {
                _inactiveImage = value;
            }
        }

        /// <summary>
        /// Starts true, so a first assignment of false hides the active image, while a first
        /// assignment of true changes nothing and leaves the images as placed in the scene.
        /// </summary>
        bool btnEnable = true;
        protected bool BtnEnable
        {
            get
            {
                return btnEnable;
            }

            set
            {
                // The early return keeps per-frame assignments of the same value from reactivating
                // objects every frame.
                if (btnEnable == value)
                {
                    return;
                }

                // Both images must be assigned in the inspector, because they are dereferenced
                // whenever the value changes.
                _activeImage.gameObject.SetActive(value);
                _inactiveImage.gameObject.SetActive(!value);
                btnEnable = value;
            }
        }

        protected virtual void Start()
        {
            // A fresh EventTrigger is added on each Start, so the callbacks live on a component
            // created here rather than in the scene.
            EventTrigger trigger = gameObject.AddComponent<EventTrigger>();


            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            // The base event data is cast to PointerEventData, which pointer down and up events
            // supply.
            entry.callback.AddListener((data) => { BtnDown((PointerEventData)(data)); });
            trigger.triggers.Add(entry);


            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerUp;
            entry.callback.AddListener((data) => { BtnUp((PointerEventData)(data)); });
            trigger.triggers.Add(entry);
        }

        protected virtual void OnDestroy()
        {

        }

        protected virtual void OnEnable()
        {

        }

        protected virtual void OnDisable()
        {

        }

        protected virtual void Update()
        {

        }

        protected virtual void BtnDown(PointerEventData data)
        {

        }

        protected virtual void BtnUp(PointerEventData data)
        {

        }
    }
}
