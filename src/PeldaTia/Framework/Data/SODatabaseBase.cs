/*
 * A concrete entity profile database whose add and remove hooks are empty; EntityProfilesDb builds
 * on it.
 */
using UnityEngine;
using PeldaTia.Framework.Data.Profiles;

namespace PeldaTia.Framework.Data
{
	public class SODatabaseBase<T> : DatabaseBlueprint<T> where T : EntityProfileBase
	{
		public SODatabaseBase()
		{
		}

		protected override void OnAddAsset(T asset)
        {
        }

        protected override void OnRemoveAsset(T asset)
        {
        }
    }
}
