/*
 * Holds a serialized private id and a separate public Id field; the constructor sets only the
 * private one, to 0.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class RewardProperty
    {
        [UnityEngine.SerializeField]
        private int id;

        public int Id;

        public RewardProperty()
        {
            id = 0;
        }
    }
}
