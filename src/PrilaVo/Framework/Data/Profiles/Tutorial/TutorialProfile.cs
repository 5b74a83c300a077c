/*
 * Holds a serialized TutorialModel. After the base setup, InitProfile resets it to a new instance.
 */
using PrilaVo.Framework.Data.Models.Tutorial;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;


namespace PrilaVo.Framework.Data.Profiles.Tutorial
{
    public class TutorialProfile : EntityProfileInGame
    {
        [SerializeField] private TutorialModel model;
        public TutorialModel Model => model;

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            model = new TutorialModel();
        }
    }
}
