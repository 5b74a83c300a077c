/*
 * Serialized description of a province: its order, category, a list of city ints and a flag that
 * defaults to true. The constructor repeats the field initializers' defaults, and Cities is
 * get-only, so callers add or remove entries on the existing list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.WorldMap
{
    [Serializable]
    public class ProvinceModel
    {
        [SerializeField]
        private int order;
        [SerializeField]
        private ProvinceCategories category;
        [SerializeField]
        private List<int> cities = new List<int>();
        [SerializeField]
        private bool remainAfterEvent = true;

        public ProvinceModel()
        {
            order = 0;
            cities = new List<int>();
            category = ProvinceCategories.Regular;
            remainAfterEvent = true;
        }

        public int Order { get { return order; } set { order = value; } }
        public ProvinceCategories Category { get { return category; } set { category = value; } }
        public bool RemainAfterEvent { get { return remainAfterEvent; } set { remainAfterEvent = value; } }
        public List<int> Cities { get { return cities; } }

        /// <summary>
        /// Reads the live list, so it changes as soon as entries are added through Cities.
        /// </summary>
        public int CitiesCount { get { return cities.Count; } }
    }
}
