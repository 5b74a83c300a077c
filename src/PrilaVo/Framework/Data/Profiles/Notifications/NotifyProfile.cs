/*
 * In-game profile holding a NotifyModel. InitProfile runs the base reset, creates the model and
 * tags the entity's identifier category as Notify.
 */
using System;
using PrilaVo.Framework.Data.Models.Notifications;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Notifications
{
    [Serializable]
    public class NotifyProfile : EntityProfileInGame
    {
        [SerializeField]
        private NotifyModel model;

        public NotifyModel Model
        {
            get { return model; }
        }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            model = new NotifyModel();
            // Must come after base.InitProfile, which replaces entity; set earlier, the category
            // would be lost.
            entity.Identifier.Second = global::PeldaTia.EntityCategories.Notify;
        }
    }
}
