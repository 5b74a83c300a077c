/*
 * Holds the serialized IAPModel of a store purchase entry, replaced by a new instance whenever
 * InitProfile runs.
 */
using System;
using PrilaVo.Framework.Data.Models.Store;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Store
{
    [Serializable]
    public class IAPProfile : EntityProfileInGame
    {
        [SerializeField] private IAPModel aipModel;
        public IAPModel AipModel => aipModel;

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            aipModel = new IAPModel();
        }
    }
}
