/*
 * Quest actor profile that adds nothing to EntityProfileInGame and uses its entity, level and art
 * models as they are.
 */
using System;
using UnityEngine;
using PeldaTia.Framework.Data.Models.Quests;

namespace PeldaTia.Framework.Data.Profiles.Quests
{
    [Serializable]
    public class QuestActorProfile : EntityProfileInGame
    {
    }
}
