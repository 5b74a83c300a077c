/*
 * One editor row for a ManagableData. Init labels the row with the component's type name and sets
 * up its controls by mode. Property rows show an input field restricted to the property's type, or
 * a toggle for bool, and the button writes the entered value through ChangeField. Method rows hide
 * the inputs, and the button invokes the method. Update shows the current value each frame and
 * destroys the row once the target component is gone. Init must run before the first Update, which
 * reads _managableData.
 */
namespace ManagableObjects
{
    using System;
    using UnityEngine.UI;
    using UnityEngine;

    public class ManagableDataUIItem : MonoBehaviour
    {
        [SerializeField] private Text _componentName;
        [SerializeField] private Text _propertyName;
        [SerializeField] private Text _currentValueText;
        [SerializeField] private Button _updateButton;
        [SerializeField] private InputField _inputField;
        [SerializeField] private Toggle _toggle;
        
        
        private ManagableData _managableData;

        public void Init(ManagableData obj)
        {
            _managableData = obj;

            // TargetComponent must be non-null here, otherwise Init throws before any controls are
            // set up.
            _componentName.text = obj.TargetComponent.GetType().Name;

            
            switch (obj.DataMode)
            {
                case ManagableData.ManagableDataMode.Property:
                    InitPropertyInfo(obj);
                    break;
                case ManagableData.ManagableDataMode.Method:
                    InitMethodInfo(obj);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void InitPropertyInfo(ManagableData obj)
        {
            _propertyName.text = obj.FieldToUpdate;

            // This needs a resolved PropertyInfo, otherwise it throws a NullReferenceException.
            // Property types other than these four leave both controls as the prefab has them, and
            // ChangeField ignores such types as well.
            switch (obj.PropertyInfo.PropertyType.FullName)
            {
                case "System.Int32":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.Integer;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.Single":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.Decimal;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.String":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.None;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.Boolean":
                    _inputField.gameObject.SetActive(false);
                    _toggle.gameObject.SetActive(true);
                    break;
            }

            // AddListener adds a listener each time it is called, so calling Init twice on one row
            // would make a single click run twice.
            _updateButton.onClick.AddListener(UpdateValue);
            _updateButton.GetComponentInChildren<Text>().text = "Обновить значение";
        }
        
        private void InitMethodInfo(ManagableData obj)
        {
            _propertyName.text = obj.MethodName;

            
            _updateButton.onClick.AddListener(ExecuteMethod);
            _updateButton.GetComponentInChildren<Text>().text = "Выполнить метод";
            _inputField.gameObject.SetActive(false);
            _toggle.gameObject.SetActive(false);
            _currentValueText.gameObject.SetActive(false);
        }
        
        
        private void UpdateValue()
        {
            // A bool goes through the toggle as "True" or "False", which bool.Parse accepts.
            if (_managableData.PropertyInfo.PropertyType == typeof(bool))
            {
                _managableData.ChangeField(_toggle.isOn.ToString());
            }
            else
            {
                // The raw text is passed on, so an empty field makes int.Parse or float.Parse
                // throw inside ChangeField.
                _managableData.ChangeField(_inputField.text);
            }
        }
        private void ExecuteMethod()
        {
            _managableData.ExecuteMethod();
        }
        private void Update()
        {
            // Unity's overloaded equality treats a destroyed component as null, so the row removes
            // itself once its target has been destroyed.
            if (_managableData.TargetComponent == null)
            {
                Destroy(gameObject);
                return;
            }
            
            switch (_managableData.DataMode)
            {
                case ManagableData.ManagableDataMode.Property:
                    // Convert.ToString formats with the current culture and turns a null string
                    // value into empty text.
                    _currentValueText.text = Convert.ToString(_managableData.GetValue());
                    break;
                case ManagableData.ManagableDataMode.Method:
                    // Method rows have nothing to refresh; InitMethodInfo hid the value text.
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


    }
}
