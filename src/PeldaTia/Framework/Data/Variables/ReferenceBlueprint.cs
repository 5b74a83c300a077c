/*
 * Lets a serialized field hold either a local value or a shared variable asset, chosen by the
 * useLocal flag. Reads, writes, string conversion and implicit conversion all go to the selected
 * source.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PeldaTia.Framework.Data.Variables
{
    [System.Serializable]
    public abstract class ReferenceBlueprint
    {
        #region Serialize fields
        [SerializeField]
        protected bool useLocal;
        #endregion Serialize fields
    }

	[System.Serializable]
	public abstract class ReferenceBlueprint<TVariable, TVariableBlueprint> : ReferenceBlueprint where TVariableBlueprint : VariableBlueprint<TVariable>
	{
        #region Serialize fields
        [SerializeField]
		protected TVariable localVariable;

		[SerializeField]
		protected TVariableBlueprint dataVariable;
        #endregion Serialize fields

        #region Public properties
        public TVariable Value
		{
			get
			{
				// With useLocal false, dataVariable must be assigned, or this throws.
				return useLocal ? localVariable : dataVariable.RuntimeValue;
			}
		}
        #endregion Public properties

        #region Public functions
        public void SetValue(TVariable value)
		{
			if (useLocal)
			{
				localVariable = value;
			}
			else
			{
                // Passes the value to the variable asset, which decides between its runtime value
                // and its initial value.
                dataVariable.SetValue(value);
			}
		}

		public virtual TVariable ApplyChanges(TVariable value)
		{
			return default;
		}

        public override string ToString()
        {
            if (useLocal) { return localVariable.ToString(); }

            if (dataVariable != null) { return dataVariable.RuntimeValue.ToString(); }

            // When neither source is usable, this falls back to the type name from
            // object.ToString.
            return base.ToString();
        }
        #endregion Public functions

        #region Operators
        /// <summary>
        /// Lets a reference be used directly where the value type is expected, such as a
        /// FloatReference used as a float.
        /// </summary>
        public static implicit operator TVariable(ReferenceBlueprint<TVariable, TVariableBlueprint> reference)
		{
			return reference.Value;
		}
		#endregion Operators
	}
}
