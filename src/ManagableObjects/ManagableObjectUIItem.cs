/*
 * A list entry that shows a ManagableObject's GameObject name. ManagableDataUI calls UpdateItem
 * each frame to set its target, and a click opens that object's data window through the nearest
 * ManagableDataUI.
 */
namespace ManagableObjects
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ManagableObjectUIItem : MonoBehaviour , IPointerClickHandler
    {
        [SerializeField] private Text _gameObjectName;
    
        private ManagableObject _managableObject;

        private void Start()
        {
           
        }

        public void UpdateItem(ManagableObject managableObject)
        {
            _managableObject = managableObject;
            _gameObjectName.text = managableObject.name;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // GetComponentInParent searches this object and its ancestors, so the item must sit
            // under a ManagableDataUI.
            GetComponentInParent<ManagableDataUI>().OpenManagableObjectWindow(_managableObject);
        }
    }
}
