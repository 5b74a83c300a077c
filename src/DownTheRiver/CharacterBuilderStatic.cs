using UnityEngine;

namespace DownTheRiver
{
    /// <summary>
    /// Builds a character in the scene from its prefab and returns the root of the copy.
    /// </summary>
    public static class CharacterBuilderStatic
    {
        public static Transform Creat(GameObject prefab)
        {
            return Object.Instantiate(prefab).transform;
        }
    }
}
