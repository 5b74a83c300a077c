/*
 * Stores a value in a ScriptableObject asset with separate initial and runtime copies.
 * Non-persistent variables reset their runtime value from the initial one when enabled in play
 * mode. Writes go to the runtime value at runtime or when the variable is persistent, and
 * otherwise edit the initial value.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    public abstract class VariableBlueprint : ScriptableObject
    {
		#region Serialize fields
		[SerializeField]
		[Multiline]
		protected string developerNotes;
		#endregion Serialize fields

		#region Abstract functions
		public abstract void SetValue(object obj);
		#endregion Abstract functions
	}

	[Serializable]
	public abstract class VariableBlueprint<TVariable> : VariableBlueprint
	{
        #region Serialize fields
        [SerializeField]
		protected bool persistent;

		[SerializeField]
		protected TVariable initialValue;

		[SerializeField]
		protected TVariable runtimeValue;
        #endregion Serialize fields

        #region Public properties
        public TVariable InitialValue
		{
			get
			{
				return initialValue;
			}
		}

		public TVariable RuntimeValue
		{
			get
			{
				return runtimeValue;
			}

			set
			{
				runtimeValue = value;
			}
		}
		#endregion Public properties

		#region Private functions
		private void OnEnable()
		{
			// Outside play mode the runtime value is left untouched, so editing assets does not
			// overwrite it.
			if (!persistent && Application.isPlaying)
			{
                runtimeValue = initialValue;
            }
        }
        #endregion Private functions

        #region Public functions
        public override void SetValue(object obj)
        {
            // A null argument is ignored, and no value changes.
            if (obj != null)
            {
                // Convert.ChangeType converts across numeric types, so an int 3 becomes 3f for a
                // float variable; input that cannot be converted throws.
                var computedValue = (TVariable)Convert.ChangeType(obj, typeof(TVariable));

                if (persistent || Application.isPlaying)
                {
                    runtimeValue = computedValue;
                }
                else
                {
                    // In edit mode a non-persistent variable stores the value as its initial
                    // value, which play mode then copies into the runtime value.
                    initialValue = computedValue;
                }
            }
        }

        public virtual TVariable ApplyChanges(TVariable value)
        {
            return default;
        }

        public virtual TVariable ApplyChanges(VariableBlueprint<TVariable> value)
        {
            return default;
        }

        public override string ToString()
        {
            return runtimeValue.ToString();
        }
        #endregion Public functions

        #region Operators
        public static implicit operator TVariable(VariableBlueprint<TVariable> variable)
		{
			return variable.runtimeValue;
		}
		#endregion Operators
	}
}
