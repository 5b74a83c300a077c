/*
 * A debug panel that lists every ManagableObject the ManagableObjectsManager tracks, and for a
 * chosen object shows one row per ManagableData. While the main panel is visible, Update keeps one
 * ManagableObjectUIItem per manager entry, matched by index. Clicking an item calls
 * OpenManagableObjectWindow, which spawns ManagableDataUIItem rows; CloseDataButton_OnClick
 * destroys them. OpenMainPanel and CloseButton_OnClick swap the panel and the open button. Outside
 * the editor the object disables itself unless showOnDevice is set.
 */
using UnityEngine;

namespace ManagableObjects
{
    using System.Collections.Generic;
    using UnityEngine.UI;

    public class ManagableDataUI : MonoBehaviour
    {
        [SerializeField] private GameObject _mainPanel;
        [SerializeField] private Button _openButton;

        [SerializeField] private ManagableObjectUIItem _objectPrefab;
        [SerializeField] private ManagableDataUIItem _dataPrefab;
        [SerializeField] private RectTransform _objectsConatainer;
        [SerializeField] private RectTransform _datasContainer;
        [SerializeField] private RectTransform _managableObjectWindow;

        private List<ManagableObjectUIItem> _objectItems = new List<ManagableObjectUIItem>();
        private List<ManagableDataUIItem> _dataItems = new List<ManagableDataUIItem>();

        private ManagableObjectsManager _manager;
        [SerializeField]private bool showOnDevice;

        private void Awake()
        {
            // FindObjectOfType returns null when no active manager exists, and Update then does
            // nothing.
            _manager = FindObjectOfType<ManagableObjectsManager>();
            
            if (!showOnDevice)
            {
                if (!Application.isEditor)
                    gameObject.SetActive(false);
            }
        }

        public void CloseDataButton_OnClick()
        {
            foreach (var dataItem in _dataItems)
            {
                // Unity's null check skips rows that have already destroyed themselves after their
                // target component was destroyed.
                if (dataItem)
                    Destroy(dataItem.gameObject);
            }
            _dataItems.Clear();
            
            
            _managableObjectWindow.gameObject.SetActive(false);
        }
        public void CloseButton_OnClick()
        {
            _mainPanel.SetActive(false);
            _openButton.gameObject.SetActive(true);
        }

        private void Update()
        {
            if (_manager && _mainPanel.activeInHierarchy)
            {
                for (int i = 0; i < _manager.Objects.Count; i++)
                {
                    // Items are reused by position, so item i always shows Objects[i]. With 3
                    // objects and 1 item, index 0 is updated and items for indexes 1 and 2 are
                    // created.
                    if (_objectItems.Count < i + 1)
                    {
                        var newItem = Instantiate(_objectPrefab, _objectsConatainer);
                        newItem.UpdateItem(_manager.Objects[i]);
                        _objectItems.Add(newItem);
                    }
                    else
                    {
                        _objectItems[i].UpdateItem(_manager.Objects[i]);
                    }
                }

                // At most one surplus item is removed per frame. Going from 5 objects to 2
                // therefore takes three frames to trim the list.
                if (_objectItems.Count > _manager.Objects.Count)
                {
                    var itemToDelete = _objectItems[_objectItems.Count - 1];
                    _objectItems.RemoveAt(_objectItems.Count - 1);
                    Destroy(itemToDelete.gameObject);
                }
            }
        }

        public void OpenMainPanel()
        {
            _mainPanel.SetActive(true);
            _openButton.gameObject.SetActive(false);
        }

        public void OpenManagableObjectWindow(ManagableObject obj)
        {
            // Rows already in the window are not cleared here; only CloseDataButton_OnClick
            // destroys them.
            _managableObjectWindow.gameObject.SetActive(true);
            
            foreach (var objManagableData in obj.ManagableDatas)
            {
                var item = Instantiate(_dataPrefab, _datasContainer);
                item.Init(objManagableData);
                _dataItems.Add(item);
            }
           
        }
    }
}
