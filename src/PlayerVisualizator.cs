/*
 * Shows a preview of the player's avatar in the scene. It builds a character from the current
 * player avatar data and places it at this object's position and rotation. It then removes the
 * UserController and UserCharacterAdapter components and pins the feet to the assigned IK targets.
 * When equipment changes, the old model is destroyed and a new one spawned, with
 * OnBeforeDestroyPlayer raised first so a listener can capture the last frame. Each frame, once a
 * camera object is set, it and this transform are turned about the vertical axis by the shared
 * HorizontalRotate value.
 */
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using UnityEngine;

public class PlayerVisualizator : MonoBehaviour
{
    /// <summary>
    /// Fraction of a full turn: Update multiplies it by -360, so 0.25 gives -90 degrees about world
    /// up.
    /// </summary>
    public static float HorizontalRotate = 0;
    public static float VerticalRotate;

    [SerializeField]
    Transform _cameraObject;

    Transform _instPlayerObj;
    /// <summary>
    /// Raised just before a spawned model is destroyed, while it is still on screen.
    /// </summary>
    public static System.Action OnBeforeDestroyPlayer;
    [SerializeField]
    private Transform _targetIKRightFoot;
    [SerializeField]
    private Transform _targetIKLeftFoot;

    void Start()
    {
        VerticalRotate = 0;
        HorizontalRotate = 0;
        Spawn();

        UnitProfileBase _player = PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar();
        // Equipment changes rebuild the model through OnEquipCnanged, and OnDestroy removes this
        // handler again.
        _player.OnChangeEquipment += OnEquipCnanged;
    }

    void OnChangeStat(PrilaVo.Framework.Profiles.Stats.StatProfileBase stat, float value)
    {

        if (_instPlayerObj != null)
        {
            OnBeforeDestroyPlayer?.Invoke();
            Destroy(_instPlayerObj.gameObject);

        }
        Spawn();
    }
    void OnEquipCnanged(EquipmentSlots slotType = EquipmentSlots.MainArm, int idInventory = -1)
    {
        if (_instPlayerObj != null)
        {
            OnBeforeDestroyPlayer?.Invoke();
            Destroy(_instPlayerObj.gameObject);
        }
        Spawn();
    }

    void Spawn()
    {

        var temp = AdapterRPGtoTPC.RPGObjectByDataBaseGenerator.Generate(PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar());

        if (temp != null)
        {
            temp.Position = transform.position;
            temp.Orientation = transform.rotation;

            // The root of the spawned hierarchy is kept, so destroying it removes the whole
            // character.
            _instPlayerObj = AdapterRPGtoTPC.SpawnerRPGObjects.Spawn(temp).ObjTransform.root;
            Destroy(_instPlayerObj.GetComponentInChildren<TPC_Controller.UserController>());
            Destroy(_instPlayerObj.GetComponentInChildren<AdapterRPGtoTPC.UserCharacterAdapter>());

            var localIK = _instPlayerObj.GetComponentInChildren<RootMotion.FinalIK.FullBodyBipedIK>(true);
            if (localIK != null) // если не нул
            {
                localIK.enabled = true; //включить апарат

                if (_targetIKLeftFoot != null)
                {
                    localIK.solver.leftFootEffector.target = _targetIKLeftFoot;
                    localIK.solver.leftFootEffector.positionWeight = 1f; // вес позици ноги левого эффектра приравнять к 1
                }
                if (_targetIKRightFoot != null)
                {
                    localIK.solver.rightFootEffector.target = _targetIKRightFoot;
                    localIK.solver.rightFootEffector.positionWeight = 1f; // вес позици ноги правого эффектра приравнять к 1
                }
            }

            // Update rotates nothing until this is set, so without an Inspector value no turning
            // happens before a spawn succeeds.
            _cameraObject = _instPlayerObj;
        }
    }

    private void OnDestroy()
    {
        UnitProfileBase _player = PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar();
        _player.OnChangeEquipment -= OnEquipCnanged;
        _player.OnChangeStat -= OnChangeStat;

        if (_instPlayerObj != null)
        {
            OnBeforeDestroyPlayer?.Invoke();
            Destroy(_instPlayerObj.gameObject);
        }
    }

    void Update()
    {
        if (_cameraObject == null)
        {
            return;
        }

        _cameraObject.rotation = Quaternion.AngleAxis(-HorizontalRotate * 360, Vector3.up);
        transform.rotation = Quaternion.AngleAxis(-HorizontalRotate * 360, Vector3.up);
    }
}
