/*
 * A click ends the current battle as an escape on the current arena.
 */
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.EventSystems;

public class SurrenderButton : MonoBehaviour, IPointerClickHandler
{
    private bool isPressed;

    private void OnEnable()
    {
        isPressed = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Guards against repeated clicks. OnEnable clears the flag, so the button works again each
        // time it is shown.
        if (isPressed)
            return;
        isPressed = true;

        PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, null, ArenaType.Content, 0, BattleResultType.Escape));
    }
}
