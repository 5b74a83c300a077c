/*
 * Keeps the main-menu badges in step with player data every frame: free stat points, stat training
 * progress, an available chest and new equipment. While the component is enabled, a LeanTween
 * ping-pong tween scales the badges between 1 and 1.2 through OnUpdateScale. OnDisable cancels
 * that tween by its unique id.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class MainMenuNotificationsController : MonoBehaviour
    {
	    [SerializeField] private Slider freeStatPointsNotif;
	    [SerializeField] private Slider trainingNotif;
	    [SerializeField] private Slider avalaibleChestsNotif;
	    [SerializeField] private Slider activeTotemsNotif;
	    [SerializeField] private RectTransform newEquipNotif;
	    
	    private LTDescr tween;
	    private Vector3 scale = Vector3.one;
	    private List<Slider> totemNotifs = new List<Slider>();
	    
	    private void OnEnable()
	    {
		    // Resets the badges to unit scale before the tween starts, so they do not keep a scale
		    // from an earlier run.
		    OnUpdateScale(Vector3.one);
		    tween = LeanTween.value(gameObject, OnUpdateScale, Vector3.one, Vector3.one * 1.2f, 1).setLoopPingPong().setEase(LeanTweenType.easeInBack);
	    }

	    private void OnDisable()
	    {
		    LeanTween.cancel(tween.uniqueId);
	    }

	    // Update is called once per frame
	    private void Update()
	    {
		    UpdateStats();
		    UpdateTraining();
		    UpdateChests();
		    UpdateNewEquipment();
	    }

	    private void OnUpdateScale(Vector3 s)
	    {
		    freeStatPointsNotif.transform.localScale = s;
		    // The training and totem sliders pulse only once their value reaches 1; below that
		    // they stay at unit scale.
		    trainingNotif.transform.localScale = trainingNotif.value < 1 ? Vector3.one : s;
		    avalaibleChestsNotif.transform.localScale = s;
		    activeTotemsNotif.transform.localScale = activeTotemsNotif.value < 1 ? Vector3.one : s;
		    newEquipNotif.localScale = s;
	    }

	    private void UpdateStats()
	    {
		    var b = PlayerDataManager.GetCurrency(Currency.Stats) > 0;
		    freeStatPointsNotif.gameObject.SetActive(b);
	    }
	    
	    private void UpdateTraining()
	    {
		    var elapsedTime = PlayerDataManager.GetStatTrainigElapsedTime();
		    var trainigTime = PlayerDataManager.GetStatTrainingTime();
		    if (elapsedTime > 0 && trainigTime > 0)
		    {
			    trainingNotif.gameObject.SetActive(true);
			    // The float cast makes the division fractional; for example, an elapsed value of
			    // 30 with a training time of 120 gives a fill of 1 - 30/120 = 0.75.
			    trainingNotif.value = 1 - (float)elapsedTime / trainigTime;
		    }
		    else
		    {
			    trainingNotif.gameObject.SetActive(false);
		    }
	    }

	    private void UpdateChests()
	    {
		    var chest = EntityProfilesDb.GetProfile(88) as ChestProfile;
		    // The badge shows when the timer of profile 88 is at or below zero, or when the player
		    // has at least five wins; the profile is looked up again every frame.
		    var b = PlayerDataManager.GetOpenChestElapsedTime(chest) <= 0 || PlayerDataManager.WinCountForChests >= 5;
		    avalaibleChestsNotif.gameObject.SetActive(b);
	    }

	    private void UpdateNewEquipment()
	    {
		    newEquipNotif.gameObject.SetActive(PlayerDataManager.PlayerData.NewEquipment.Count > 0);
	    }
    }
}
