/*
 * Registers itself with GameManager at setup so the player prefab can later be spawned at a fixed,
 * Inspector-set point with no rotation.
 */
using UnityEngine;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class PlayerSpawner : MonoBlueprint
    {
        [SerializeField]
        private GameObject playerPrefab;

        [SerializeField]
        private Vector3 spawnPoint;

        protected override void SetupParams()
        {
            GameManager.Instance.SetSpawner(this);
        }

        public void InstantiatePlayerPrefab()
        {
            Instantiate(playerPrefab, spawnPoint, Quaternion.identity);
        }
    }
}
