/*
 * Shows the player's PvP escape count in the attached Text, re-reading the shared player data on
 * every frame.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetPvPEscapes : MonoBehaviour
    {
        Text text;
        private void Awake()
        {
            text = GetComponent<Text>();
        }
        private void Update()
        {
            text.text = PlayerDataManager.PlayerData.PvpEscapes.ToString();

        }
    }
}
