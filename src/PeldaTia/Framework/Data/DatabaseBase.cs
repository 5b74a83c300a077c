/*
 * A concrete database of entity profiles whose add and remove hooks do nothing, so the base list
 * operations act alone.
 */
using PeldaTia.Framework.Data.Profiles;

namespace PeldaTia.Framework.Data
{
    public class DatabaseBase<T> : DatabaseBlueprint<T> where T : EntityProfileBase
    {
        public DatabaseBase()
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
