/*
 * Shows the player's PvE victory count in the attached Text, re-reading the shared player data
 * every frame.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

public class GetPvEVictories : MonoBehaviour
{
    Text text;
    private void Awake()
    {
        text = GetComponent<Text>();
    }
    private void Update()
    {
        text.text = PlayerDataManager.PlayerData.PveVictories.ToString();

    }
}
