/*
 * A linker whose Value is the linked stat's StatValue times a ratio, 0.1 by default. It is
 * computed on each read, so it follows the linked stat.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    [Serializable]
    public class StatLinkerBase : StatLinker
    {
        #region Variables

        [SerializeField]
        private float ratio;

        #endregion

        #region MonoBehaviour

        public StatLinkerBase(StatBase stat)
        {
            base.Init(stat);
            this.ratio = 0.1f;
        }

        public StatLinkerBase(StatBase stat, float ratio)
        {
            base.Init(stat);
            this.ratio = ratio;
        }

        #endregion

        #region Properties

        public float Ratio
        {
            get => this.ratio;
            set => this.ratio = value;
        }

        public override float Value
        {
            // For example, a linked StatValue of 40 with ratio 0.1 gives 4, and ratio 0.25 gives
            // 10.
            get => this.stat.StatValue * this.ratio;
        }

        #endregion
    }
}
