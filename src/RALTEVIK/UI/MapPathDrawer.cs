/*
 * Feeds two line connectors: the locked one gets every arena point, the unlocked one only the
 * points whose arena is not Locked.
 */
using UnityEngine;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using ProBuilder2.Common;

namespace RALTEVIK.UI
{
    public class MapPathDrawer : MonoBehaviour
    {
        [SerializeField]
        private UILineConnector lockedConnector;
        [SerializeField]
        private UILineConnector unlockedConnector;

        public void Init(RectTransform[] points)
        {
            lockedConnector.transforms = points;

            for (int i = 0; i < points.Length; i++)
            {
                var arena = points[i].GetComponent<ArenaButton>().Arena;
                var arenaStatus = PlayerDataManager.GetArenaStatus(arena.Id);
                if(arenaStatus == ArenaStatus.Locked)
                {
                    // RemoveAt yields a shorter array, leaving the one given to lockedConnector
                    // intact, and i-- re-checks the shifted slot; statuses Unlocked, Locked,
                    // Locked, Unlocked leave points 0 and 3.
                    points = points.RemoveAt(i);
                    i--;
                }
            }

            unlockedConnector.transforms = points;
        }
    }
}
