/*
 * In-game profile holding a NewsModel. InitProfile creates the model after the base setup, and
 * CheckTime returns whatever the model's Timing object reports for a moment supplied by the
 * caller.
 */
using System;
using PrilaVo.Framework.Data.Models.News;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.News
{
    [Serializable]
    public class NewsProfile : EntityProfileInGame
    {
        [SerializeField]
        private NewsModel model;

        public NewsModel Model
        {
            get { return model; }
        }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            model = new NewsModel();
        }

        public bool CheckTime(DateTime now)
        {
            // The caller supplies the clock value, so tests or server time can be passed in as the
            // now argument.
            return model.Timing.CheckTime(now);
        }
    }
}
