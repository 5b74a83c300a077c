/*
 * In-game profile holding a StarterPackModel. The field has no initializer, so this class creates
 * the model only in InitProfile, after the base setup; otherwise it comes from serialized data.
 */
using System;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Financial {
	

	[Serializable]
	public class StarterPackProfile : EntityProfileInGame {
		[SerializeField]
		private StarterPackModel starterPackModel;

		public StarterPackModel StarterPackModel { get { return starterPackModel; } }

		public override void InitProfile(int id) {
			base.InitProfile(id);
			starterPackModel = new StarterPackModel();
		}
	}
}
