/*
 * Defines serializable pair and triple base classes. Empty non-generic bases group every pair
 * under TuplesDuoBlueprint and every triple under TuplesTrioBlueprint, both under TuplesBlueprint,
 * so code can hold them without naming type arguments. The generic classes store serialized fields
 * and expose them through read-write properties.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
	[Serializable]
	public abstract class TuplesBlueprint
	{

	}

	[Serializable]
	public abstract class TuplesDuoBlueprint : TuplesBlueprint
    {
        
    }

    [Serializable]
    public abstract class TuplesTrioBlueprint : TuplesBlueprint
    {

    }

	[Serializable]
	public abstract class TupleDuoBlueprint<TKey, Tvalue> : TuplesDuoBlueprint
	{
		#region Serialize fields
		/// <summary>
		/// The fields are protected and serialized, so subclasses and the Unity inspector share the
		/// same storage that the properties read and write.
		/// </summary>
		[SerializeField]
		protected TKey first;

		[SerializeField]
		protected Tvalue second;
		#endregion Serialize fields

		#region Constructors
		/// <summary>
		/// A parameterless constructor lets the serializer create instances; it fills both fields
		/// with their type defaults.
		/// </summary>
		public TupleDuoBlueprint()
		{
			first = default(TKey);
            second = default(Tvalue);
		}

        public TupleDuoBlueprint(TKey key, Tvalue value)
        {
            first = key;
            second = value;
        }
        #endregion Constructors

        #region Public properties
        public TKey First
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		public Tvalue Second
		{
			get
			{
				return second;
			}
			set
			{
				second = value;
			}
		}
        #endregion Public properties
    }

    [Serializable]
    public abstract class TupleTrioBlueprint<TIndex, TKey, TValue> : TuplesTrioBlueprint
    {
        #region Serialize fields
        /// <summary>
        /// The triple adds an index slot ahead of the same first and second values that the pair
        /// holds.
        /// </summary>
        [SerializeField]
        protected TIndex index;

		[SerializeField]
		protected TKey first;

		[SerializeField]
		protected TValue second;
        #endregion Serialize fields

        #region Constructors
        public TupleTrioBlueprint()
        {
            index = default(TIndex);
            first = default(TKey);
            second = default(TValue);
        }

        /// <summary>
        /// this.index is needed because the parameter shadows the field; first and second have
        /// distinct parameter names.
        /// </summary>
        public TupleTrioBlueprint(TIndex index, TKey key, TValue value)
        {
            this.index = index;
            first = key;
            second = value;
        }
        #endregion Constructors

        #region Public properties
        public TIndex Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        public TKey First
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }

        public TValue Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
        #endregion Public properties
    }
}
