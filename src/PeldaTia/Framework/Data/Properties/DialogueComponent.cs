/*
 * Describes one dialogue as a list of actor profile ids plus its replicas, and resolves the
 * sprite, text, placement and speaker name for a given replica index. Replicas do not hold profile
 * ids directly: each replica's ActorId is an index into actorIds, and the id found there is looked
 * up in EntityProfilesDb.
 */
using PeldaTia.Framework.Data.Profiles;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class DialogueComponent
    {
        [SerializeField]
        private List<int> actorIds;

        [SerializeField]
        private List<ReplicaComponent> replicas;

        [SerializeField]
        private DialogueOrders order;

        public DialogueComponent()
        {
            actorIds = new List<int>();
            replicas = new List<ReplicaComponent>();
            order = DialogueOrders.OnStart;
        }

        public List<int> ActorIds
        {
            get { return actorIds; }
        }

        public List<ReplicaComponent> Replicas
        {
            get { return replicas; }
        }

        public DialogueOrders Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// Two lookups happen here: replicas[currentReplica].ActorId picks a slot in actorIds, and
        /// the value in that slot is the profile id. For actorIds [12, 40] and a replica ActorId of
        /// 1, the profile is 40. Either index out of range throws. Returns null when the profile is
        /// not an EntityProfileInGame.
        /// </summary>
        public Sprite GetCurrentReplicaSprite(int currentReplica)
        {
            var actorProfile = EntityProfilesDb.GetProfile(actorIds[replicas[currentReplica].ActorId]) as EntityProfileInGame;
            if (actorProfile)
            {
                return actorProfile.EntityWithArt.Icons.GetSprite(SpriteUsageTypes.DialogUI);
            }
            return null;
        }

        public string GetCurrentReplicaContent(int currentReplica)
        {
            var replicaValue = replicas[currentReplica].Content;   
            // Content is used as a translation key; when the lookup yields null, the raw content
            // string is returned instead.
            var dataValue = I2.Loc.LocalizationManager.GetTranslation(replicaValue);

            return dataValue ?? replicaValue;
        }

        public ReplicaPlacements GetCurrentReplicaPlacement(int currentReplica)
        {
            return replicas[currentReplica].Placement;
        }

        /// <summary>
        /// Resolves the speaker the same way as the sprite lookup, but returns an empty string
        /// rather than null when the profile is not an EntityProfileInGame.
        /// </summary>
        public string GetCurrentReplicaActorName(int currentReplica)
        {
            var actorProfile = EntityProfilesDb.GetProfile(actorIds[replicas[currentReplica].ActorId]) as EntityProfileInGame;
            if (actorProfile)
            {
                return actorProfile.GetLocalizedName();
            }
            return string.Empty;
        }

        public DialogueOrders GetCurrentDialogOrder()
        {
            return order;
        }
    }
}
