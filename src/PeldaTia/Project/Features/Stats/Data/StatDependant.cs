/*
 * A stat whose value is its own modified value plus the summed values of its linkers, clamped
 * between 0 and statLimit. Linkers added or removed through this class also have their change
 * events subscribed or unsubscribed, and each change reruns UpdateLinkers. UpdateLinkers caches
 * the sum in linkerValue and raises the value-change event only when that sum actually differs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatDependant : StatModifiable, IStatLinkable
    {
        [SerializeField]
        private float                 linkerValue;
        [SerializeField]
        private List<StatLinker>      linkers = new List<StatLinker>();

        public StatDependant() :
            base()
        {
            category     = StatsCategories.Dependants;
            linkerValue  = 0.0f;
            linkers      = new List<StatLinker>();
        }
        public StatDependant(StatTypes type) :
            base(type)
        {
            category     = StatsCategories.Dependants;
            linkerValue  = 0.0f;
            linkers      = new List<StatLinker>();
        }
        public StatDependant(string name, StatsCategories category, StatTypes type, float baseValue) : 
            base(name, category, type, baseValue)
        {
            // The category argument is overwritten too, so every constructor leaves the stat in
            // Dependants whatever is passed.
            this.category = category = StatsCategories.Dependants;
            linkerValue   = 0.0f;
            linkers       = new List<StatLinker>();
        }
    
        public List<StatLinker> Linkers
        {
            get
            {
                if (linkers == null)
                {
                    linkers = new List<StatLinker>();
                }
                return linkers;
            }
        }
        public float LinkerValue
        {
            get { return linkerValue; }
        }
        public override float StatValue
        {
            // For example, base 10 plus linkers 5 with a limit of 12 gives 12; a negative linker
            // sum that pulls the total below 0 gives 0.
            get { return Mathf.Clamp(base.StatValue + LinkerValue, 0.0f, statLimit); }
        }

        public void AddLinker(StatLinker linker)
        {
            if (linker == null)
            {
                return;
            }
            linkers.Add(linker);

            // A linker without a Stat still counts in the sum but sends no change events, so its
            // value is only reread when another add, remove or clear happens.
            if (linker.Stat != null)
            {
                linker.OnValueChange += OnLinkerValueChange;
            }
            UpdateLinkers();
        }

        public void RemoveLinker(StatLinker linker)
        {
            if (linker == null)
            {
                return;
            }
            // List.Remove drops only the first equal entry.
            linkers.Remove(linker);

            if (linker.Stat != null)
            {
                linker.OnValueChange -= OnLinkerValueChange;
            }
            UpdateLinkers();
        }

        public void ClearLinkers()
        {
            foreach (StatLinker linker in linkers)
            {
                if (linker.Stat != null)
                {
                    linker.OnValueChange -= OnLinkerValueChange;
                }
            }
            linkers.Clear();

            UpdateLinkers();
        }

        /// <summary>
        /// Uses an exact float comparison, so any difference in the sum, however small, raises the
        /// change event.
        /// </summary>
        public void UpdateLinkers()
        {
            float linkersValue = 0.0f;
            foreach (StatLinker linker in linkers)
            {
                linkersValue += linker.Value;
            }
            if (linkerValue != linkersValue)
            {
                linkerValue = linkersValue;

                TriggerValueChangeEvent();
            }
        }

        private void OnLinkerValueChange(object sender, System.EventArgs args)
        {
            UpdateLinkers();
        }

    }

}
