/*
 * Clicking this object opens the special pack panel with the lost-PvE trigger, and loads the
 * configured scene asynchronously once the panel's callback runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;

public class CheckStarterPack : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private int _sceneIndex = 2;
    public void OnPointerClick(PointerEventData eventData)
    {
        UIController.ShowSpecialPackPanel(() =>
        {
            AsynchSceneLoader.StartLoadScene(_sceneIndex, 1);
        }, StarterPackTrigger.LosePve);
    }
}
