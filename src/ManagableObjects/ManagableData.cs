/*
 * A serializable binding to one public property or method of a target component, chosen by
 * DataMode and resolved by reflection from a stored name. Init must run before ChangeField,
 * GetValue or ExecuteMethod, because it fills PropertyInfo or MethodToExecute; ManagableObject
 * calls Init in Awake. ChangeField parses text into the property's type, GetValue reads the value
 * back boxed, and ExecuteMethod calls a method without arguments.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace ManagableObjects
{
    [Serializable]
    public class ManagableData : ICloneable
    {
        public enum ManagableDataMode
        {
            Property,
            Method
        }

        public Component TargetComponent;

        /// <summary>
        /// Type.GetProperty with only a name searches public properties and returns null when none
        /// matches, which leaves ChangeField doing nothing.
        /// </summary>
        public string FieldToUpdate;
        public PropertyInfo PropertyInfo;

        /// <summary>
        /// Type.GetMethod with only a name throws AmbiguousMatchException when the name is
        /// overloaded and returns null when nothing matches.
        /// </summary>
        public string MethodName;
        public MethodInfo MethodToExecute;

        public ManagableDataMode DataMode;

        public void ChangeField(string value)
        {
            // A null PropertyInfo, as in Method mode or with an unmatched name, makes this call do
            // nothing.
            if (PropertyInfo != null)
            {
                // Only int, float, string and bool are handled, and other types are ignored. Parse
                // throws on bad text, and float.Parse expects a dot as the decimal separator
                // whatever the current culture.
                switch (PropertyInfo.PropertyType.FullName)
                {
                    case "System.Int32":
                        PropertyInfo.SetValue(TargetComponent, int.Parse(value), null);
                        break;
                    case "System.Single":
                        PropertyInfo.SetValue(TargetComponent, float.Parse(value, CultureInfo.InvariantCulture), null);
                        break;
                    case "System.String":
                        PropertyInfo.SetValue(TargetComponent, value, null);
                        break;
                    case "System.Boolean":
                        // bool.Parse ignores letter case, so the "True" and "False" that
                        // Toggle.isOn.ToString() produces are accepted.
                        PropertyInfo.SetValue(TargetComponent, bool.Parse(value), null);
                        break;
                }
            }
        }
        public void ExecuteMethod()
        {
            // Arguments are passed as null, so only a method without parameters can be invoked; a
            // method that takes parameters throws.
            MethodToExecute.Invoke(TargetComponent, null);
        }

        public void Init()
        {
            switch (DataMode)
            {
                case ManagableDataMode.Property:
                    PropertyInfo = TargetComponent.GetType().GetProperty(FieldToUpdate);
                    break;
                case ManagableDataMode.Method:
                    MethodToExecute = TargetComponent.GetType().GetMethod(MethodName);
                    break;
                default:
                    // Reached only for a value outside the enum, such as an int cast to
                    // ManagableDataMode.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object GetValue()
        {
            // Requires a resolved PropertyInfo. Value types come back boxed.
            var v = PropertyInfo.GetValue(TargetComponent, null);
            return v;
        }

        public object Clone()
        {
            // The copy is shallow: it shares the component and the reflection objects, so the
            // clone works without calling Init again.
            return new ManagableData
            {
                DataMode = DataMode,
                FieldToUpdate = FieldToUpdate,
                MethodName = MethodName,
                MethodToExecute = MethodToExecute,
                PropertyInfo = PropertyInfo,
                TargetComponent = TargetComponent,
            };
        }
    }
}
