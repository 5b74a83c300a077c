/*
 * Starts a battle through StaticBattleGenerator.Start on every click; the button keeps no state.
 */
using UnityEngine;
using BattleGenerator;
using UnityEngine.EventSystems;

namespace RALTEVIK.UI
{
    public class FightBtn : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            StaticBattleGenerator.Start();
        }
    }
}
