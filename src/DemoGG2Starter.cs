/*
 * Starts the demo without user input: Start hands the three serialized prefabs to
 * BtnStartDemoRALTEVIK.StartDemo, the same call a press on that button makes.
 */
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;

public class DemoGG2Starter : MonoBehaviour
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

    void Start()
    {
        // Runs once, before this component's first Update.
        BtnStartDemoRALTEVIK.StartDemo(_bodyPrefub, _shieldPrefub, _swordPrefub);
    }

    void Update()
    {

    }
}
