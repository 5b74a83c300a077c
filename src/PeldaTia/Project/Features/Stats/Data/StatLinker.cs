/*
 * Points at another stat and re-raises its value-change events as its own. Value is 0 here;
 * subclasses such as StatLinkerBase derive it from the linked stat.
 */
using System;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    [Serializable]
    public class StatLinker : IStatValueChange
    {
        #region Variables

        [SerializeField]
        protected StatBase stat;

        #endregion

        #region Properties

        public StatBase Stat
        {
            get => stat;
        }

        public event EventHandler OnValueChange;

        public virtual float Value { get; }

        #endregion

        /// <summary>
        /// Only a stat implementing IStatValueChange gets its changes forwarded. Any other stat is
        /// linked without notifications.
        /// </summary>
        public virtual void Init(StatBase stat)
        {
            this.stat = stat;
            if (this.stat is IStatValueChange statChange)
            {
                statChange.OnValueChange+=OnLinkedStatValueChange;
            }
        }

        private void OnLinkedStatValueChange(object sender, EventArgs args)
        {
            // The event is re-raised with this linker as sender, so listeners see the linker
            // rather than the source stat.
            OnValueChange?.Invoke(this, args);
        }
    }
}
