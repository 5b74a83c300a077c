/*
 * Base profile holding a MarathonModel. InitProfile runs the base reset, creates the model and
 * tags the entity's identifier category as Marathon.
 */
using System;
using PrilaVo.Framework.Data.Models.Marathons;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Marathons
{
    [Serializable]
    public class MarathonProfile : EntityProfileBase
    {
        [SerializeField]
        private MarathonModel model;

        public MarathonModel Model
        {
            get { return model; }
        }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            model = new MarathonModel();
            // Must come after base.InitProfile, which replaces entity; set earlier, the category
            // would be lost.
            entity.Identifier.Second = global::PeldaTia.EntityCategories.Marathon;
        }
    }
}
