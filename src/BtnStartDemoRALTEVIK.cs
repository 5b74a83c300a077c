/*
 * Starts the demo when the pointer is pressed. OnPointerDown passes the three serialized prefabs
 * to StartDemo, which switches the UI to the arena screen. StartDemo is static, so DemoGG2Starter
 * reaches the same path without a button instance.
 */
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;
using UnityEngine.EventSystems;
using static UnityEngine.UI.Button;

public class BtnStartDemoRALTEVIK : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private GameObject _bodyPrefub;
    [SerializeField]
    private GameObject _shieldPrefub;
    static GameObject _shieldPrefubStatic;
    [SerializeField]
    private GameObject _swordPrefub;
    static GameObject _swordPrefubStatic;
    static GameObject _bodyPrefubStatic = null;

    private void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Fires on pointer press, not on release, so the demo starts as soon as the press lands on
    /// this object.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        StartDemo(_bodyPrefub, _shieldPrefub, _swordPrefub);
    }

    public static void StartDemo(GameObject body, GameObject shield, GameObject sword)
    {

        // Requires GameManager.Instance to exist; otherwise this line throws a
        // NullReferenceException.
        GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.arena);
        ArenaProfileBase ui;
    }
}
