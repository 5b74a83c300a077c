/*
 * Drives a clickable arena marker on the province map. Each trigger takes its index among its
 * sibling triggers, loads the arena profile at that index, and registers its GameObject in a
 * static profile-to-object dictionary that GetArenaObject reads. On enable and on every player
 * level change, Init picks the lock or unlock material from the arena's status and level range.
 * Zoom changes turn the collider on only at province zoom. A click either sends a level-range or
 * lock notification, or selects the arena for battle and opens the arena screen.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArenaTrigger : MonoBehaviour
{
	[SerializeField] private Material lockMaterial;
	[SerializeField] private Material unlockMaterial;

	[SerializeField] private int levelRangeNotifyId;
	[SerializeField] private int lockNotifyId;
	[SerializeField] private int unlockNotifId;

	[SerializeField] private GameObject unlockEffect;
	[SerializeField] private Transform  unlockEffectContainer;

	/// <summary>
	/// Index of this trigger among all ArenaTrigger components under the same parent, inactive ones
	/// included; it is also the index into the arena profile list, so sibling order must match
	/// profile order.
	/// </summary>
	private int                    _arenaNum;
	private ArenaProfileBase       _arenaProfile;
	private Collider               _collider;
	/// <summary>
	/// While true, OnMouseUp ignores clicks on every trigger.
	/// </summary>
	public static bool             globalBlocker = false;

	public ArenaProfileBase ArenaProfile
	{
		get { return _arenaProfile; }
	}

	public int ArenaNum
	{
		get { return _arenaNum; }
	}

	public static System.Collections.Generic.Dictionary<ArenaProfileBase, GameObject> ArenaObjects
	{
		get { return _arenasObjects; }
	}

	void Awake()
	{
		// For example, the third trigger under the parent gets index 2 and so the third arena
		// profile.
		var childs = transform.parent.GetComponentsInChildren<ArenaTrigger>(true);

		for (int i = 0; i < childs.Length; i++)
		{
			if (childs[i] == this)
			{
				_arenaNum = i;
			}
		}

		_arenaProfile = EntityProfilesDb.GetProfiles<ArenaProfileBase>()[_arenaNum];

		if (_collider == null)
		{
			_collider = GetComponent<Collider>();
		}

		if (!_arenasObjects.ContainsKey(ArenaProfile))
		{
			_arenasObjects.Add(ArenaProfile, gameObject);
		}
		else
		{
			_arenasObjects[ArenaProfile] = gameObject;
		}
	}

	private void OnEnable()
	{
		_arenasObjects[_arenaProfile] = gameObject;

		Init();

		PlayerDataManager.OnLevelChanged += PlayerDataManagerOnLevelChanged;
		MainMenuCameraController.OnZoomChanged += OnZoom;
	}

	private void OnDisable()
	{
		MainMenuCameraController.OnZoomChanged -= OnZoom;

		// The entry exists only while the marker is enabled, so GetArenaObject returns null for a
		// disabled marker until OnEnable adds it back.
		_arenasObjects.Remove(_arenaProfile);

		PlayerDataManager.OnLevelChanged -= PlayerDataManagerOnLevelChanged;
	}

	void OnDestroy()
	{
		MainMenuCameraController.OnZoomChanged -= OnZoom;

		_arenasObjects.Remove(_arenaProfile);

		PlayerDataManager.OnLevelChanged -= PlayerDataManagerOnLevelChanged;
	}

	private void Init()
	{
		OnZoom(MainMenuCameraController.CurrentZoomLevel);

		// The first city of the first province profile is switched from locked to unlocked here,
		// so that arena is never shown locked.
		if (PlayerDataManager.GetArenaStatus(_arenaProfile.Id) == ArenaStatus.Lock
		    && _arenaProfile.Id == EntityProfilesDb.GetProfiles<ProvinceProfileBase>()[0].Model.Cities[0])
		{
			PlayerDataManager.SetArenaStatus(_arenaProfile.Id, ArenaStatus.Unlocked);
		}

		var inLevelRange = _arenaProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
		
		gameObject.SetActive(true);
		
		// The lock material shows if the arena is locked or the player's current level is outside
		// its range; the unlock material needs both unlocked and in range.
		if (PlayerDataManager.GetArenaStatus(_arenaProfile.Id) == ArenaStatus.Lock || !inLevelRange)
		{
			GetComponentInChildren<MeshRenderer>().material = lockMaterial;
		}
		else
		{
			GetComponentInChildren<MeshRenderer>().material = unlockMaterial;
		}
	}

	public void PlayUnlockEffect()
	{
		var inLevelRange = _arenaProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
		
		gameObject.SetActive(true);
		
		// The effect plays only when both conditions hold, as in Init, so a marker never gets the
		// effect while still showing the lock material.
		if (PlayerDataManager.GetArenaStatus(ArenaProfile.Id) == ArenaStatus.Unlocked && inLevelRange)
		{
			// NewArenas lists arenas whose effect has already played; adding the Id and saving
			// below makes the effect and notification happen once per arena across sessions.
			if (!PlayerDataManager.PlayerData.NewArenas.Contains(ArenaProfile.Id))
			{
				// The effect is parented to the container, moved to its origin, and destroyed
				// after 5 seconds.
				GameObject effect = Instantiate(unlockEffect, unlockEffectContainer, true);
				effect.transform.localPosition = Vector3.zero;

				Destroy(effect, 5f);

				var unlockProfile = EntityProfilesDb.GetProfile(unlockNotifId) as NotifyProfile;

				NotifyCustomData notifyCustomData = new NotifyCustomData();
				// The "$0$" entry carries the arena's localized name to the notification.
				notifyCustomData.Data = new Dictionary<string, object>
				{
					{"$0$", _arenaProfile.GetLocalizedName()}
				};

				MessageDispatcher.SendMessageData(unlockProfile.Model.TriggerKey, notifyCustomData);
				
				PlayerDataManager.PlayerData.NewArenas.Add(ArenaProfile.Id);
				PlayerDataManager.Save();
			}
		}
	}

	/// <summary>
	/// Both arguments are ignored; Init reads the current level itself.
	/// </summary>
	private void PlayerDataManagerOnLevelChanged(int arg1, int arg2)
	{
		Init();
	}

	private static Dictionary<ArenaProfileBase, GameObject> _arenasObjects = new Dictionary<ArenaProfileBase, GameObject>();

	/// <summary>
	/// Returns null when no enabled marker is registered for the profile.
	/// </summary>
	public static GameObject GetArenaObject(ArenaProfileBase arena)
	{
		if (!_arenasObjects.ContainsKey(arena))
		{
			return null;
		}

		return _arenasObjects[arena];
	}

	private void OnZoom(MainMenuCameraController.ZoomLevels level)
	{
		if (_collider == null)
		{
			_collider = GetComponent<Collider>();
		}

		// OnMouseUp needs an enabled collider, so markers respond to clicks only at Province zoom.
		_collider.enabled = level == MainMenuCameraController.ZoomLevels.Province;
	}

	void OnMouseUp()
	{
		if (MainMenuCameraController.BlockedByUi || globalBlocker)
		{
			return;
		}

		if (GameManager.Instance.UIControl.CurrentScreen.ScreenType !=
		    UIController.ScreenTypes.province)
		{
			return;
		}

		HandleClick();
	}

	void HandleClick()
	{
		if (MainMenuCameraController.ZoomingOrMoving)
		{
			return;
		}

		// Level range is checked before lock status, so an out-of-range arena always gives the
		// level notification even if it is locked.
		bool inLevel = _arenaProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());

		if (!inLevel)
		{
			NotifyProfile levelRangeNotify = EntityProfilesDb.GetProfile(levelRangeNotifyId) as NotifyProfile;

			NotifyCustomData notifyCustomData = new NotifyCustomData();

			notifyCustomData.Data = new Dictionary<string, object>
			{
				{"$0$", _arenaProfile.EntityWithLevel.Levels.First.ToString()}
			};

			MessageDispatcher.SendMessageData(levelRangeNotify.Model.TriggerKey, notifyCustomData);

			return;
		}

		if (inLevel && PlayerDataManager.GetArenaStatus(_arenaProfile.Id) == ArenaStatus.Lock)
		{
			NotifyProfile lockNotify = EntityProfilesDb.GetProfile(lockNotifyId) as NotifyProfile;

			var prevArena = PlayerDataManager.GetPreviousArena(_arenaProfile.Id);

			// With no previous arena, a click on a locked arena does nothing.
			if (prevArena != null)
			{
				NotifyCustomData notifyCustomData = new NotifyCustomData();
				notifyCustomData.Data = new Dictionary<string, object>
				{
					{"$0$", prevArena.GetLocalizedName()}
				};

				MessageDispatcher.SendMessageData(lockNotify.Model.TriggerKey, notifyCustomData);
			}

			return;
		}

		if (GameManager.Instance.UIControl.CurrentScreen.ScreenType !=
		    UIController.ScreenTypes.province)
		{
			return;
		}

		// The arena becomes the battle generator's current arena before the camera turns to it and
		// the screen switches.
		BattleGenerator.StaticBattleGenerator.CurrentArena = _arenaProfile;

		MainMenuCameraController.LookOnArena(_arenaProfile);

		if (GameManager.Instance.UIControl.CurrentScreen.ScreenType !=
		    UIController.ScreenTypes.arena)
		{
			GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.arena);
		}
	}

	[ContextMenu("Name GO from data")]
	public void NameGOFromData()
	{
		_arenaProfile = EntityProfilesDb.GetProfiles<ArenaProfileBase>()[_arenaNum];

		// Gives names such as "Name_Id@Province_P@Triggers", built from the profile's name, Id and
		// province.
		gameObject.name =
			$"{_arenaProfile.Name}_{_arenaProfile.Id}@Province_{_arenaProfile.Model.Province}@Triggers";
	}

	[ContextMenu("Clear arena's dict")]
	public void ClearaArenasDict()
	{
		// Empties the registry shared by all triggers.
		_arenasObjects.Clear();
	}
}
