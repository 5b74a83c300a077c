/*
 * On click, fires OnLevelUp while PlayerDataManager reports gained levels above 0; otherwise fires
 * OnNormal, then shows the special pack panel for the WinPvpPve trigger, whose callback asks
 * AsynchSceneLoader to load scene 2.
 */
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CheckLevelUpButton : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnNormal;
    public UnityEvent OnLevelUp;    
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (PlayerDataManager.GainedLevels > 0)
        {	
			OnLevelUp?.Invoke();
        }
        else
        {
			OnNormal?.Invoke();
            UIController.ShowSpecialPackPanel(() =>
            {
                AsynchSceneLoader.StartLoadScene(2, 1f, false);
            }, StarterPackTrigger.WinPvpPve);
        }
    }
}
