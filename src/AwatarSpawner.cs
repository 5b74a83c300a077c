/*
 * Spawns an avatar prefab only while the current UI screen is one of the configured screens, and
 * rebuilds it whenever the player's equipment changes. Screen switches drive Show and Hide. Show
 * subscribes to equipment changes, and Hide removes that subscription. The static events fire
 * before the instance is destroyed or after it is created, so listeners can act on the last
 * rendered frame. Update feeds mouse axes into the shared PlayerVisualizator rotation every frame.
 */
using System;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using PeldaTia.Core;
using PeldaTia.Features.UI;

public class AwatarSpawner : MonoBehaviour
{
    [SerializeField]
    private Transform _prefub;
    [Space]
    [SerializeField]
    private UIController.ScreenTypes[] _showOnScreens = new UIController.ScreenTypes[] 
    {
        UIController.ScreenTypes.profile,
        UIController.ScreenTypes.statUpgrades,
    };

    private Transform _instanceAwatar;
    
    /// <summary>
    /// Invoked before the old instance is destroyed, while it still exists.
    /// </summary>
    public static Action OnBeforeRespawn;
    public static Action OnBeforeHide;
    public static Action OnAfterShow;

    void Start()
    {
        GameManager.Instance.UIControl.OnSwitchScreen.AddListener(OnSwitchScreen);
    }

    void OnSwitchScreen()
    {
        foreach(var screen in _showOnScreens)
        {
            // The first matching screen shows the avatar; if no entry matches, the avatar is
            // hidden.
            if(screen == GameManager.Instance.UIControl.CurrentScreen.ScreenType)
            {
                Show();
                return;
            }
        }

        Hide();
    }

    void Show()
    {
        // This guard keeps one instance and one equipment subscription when switching between two
        // listed screens.
        if(_instanceAwatar != null )
        {
            return;
        }

        _instanceAwatar = Instantiate(_prefub);
        // Rotation is reset only for a fresh instance, so each Show starts facing the default
        // direction.
        PlayerVisualizator.HorizontalRotate = 0;
        PlayerVisualizator.VerticalRotate = 0;

        // Paired with the unsubscribe in Hide; the early return above prevents double
        // subscription.
        PlayerDataManager.GetPlayerAvatar().OnChangeEquipment += OnEquipCnanged;
        OnAfterShow?.Invoke();
    }

    void Hide()
    {
        if(_instanceAwatar == null)
        {
            return;
        }

        // Raised before the destroy so listeners can still capture the avatar's last frame.
        OnBeforeHide?.Invoke();
        PlayerDataManager.GetPlayerAvatar().OnChangeEquipment -= OnEquipCnanged;

        if (_instanceAwatar != null)
        {
            Destroy(_instanceAwatar.gameObject);
            _instanceAwatar = null;
        }
    }

    void Update()
    {
        // Runs even while no avatar is shown, so the rotation keeps accumulating between shows.
        PlayerVisualizator.HorizontalRotate += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X");
        PlayerVisualizator.VerticalRotate += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y");
    }
    
    /// <summary>
    /// Both parameters are ignored; any equipment change triggers a full rebuild.
    /// </summary>
    void OnEquipCnanged(EquipmentSlots slotType = EquipmentSlots.MainArm, int idInventory = -1)
    {
        Respawn();
    }
    
    void Respawn()
    {
        if (_instanceAwatar == null)
        {
            return;
        }

        // The old instance is replaced rather than updated, and listeners are told first.
        OnBeforeRespawn?.Invoke();
        Destroy(_instanceAwatar.gameObject);
        _instanceAwatar = Instantiate(_prefub);
    }
}
