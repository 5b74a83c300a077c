/*
 * Starts Facebook account linking on any pointer click, with no success or failure callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LinkFacebookBtn : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        PlayerDataSocialExtension.LinkFacebook(null, null);
    }

}
