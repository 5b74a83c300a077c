/*
 * Adds 100 of the currency picked in the Inspector to the player's data each time this UI object
 * is clicked.
 */
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.EventSystems;

public class AddCurrencyButton : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private Currency currency;

	public void OnPointerClick(PointerEventData eventData)
	{
		PlayerDataManager.AddCurrency(currency, 100);
	}
}
