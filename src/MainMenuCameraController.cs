/*
 * Moves the main-menu camera between fixed viewpoints and lets the player pan, pinch-zoom and
 * twist the map. StatusUpdate picks a target pose from the current UI screen, or from a per-arena
 * look point placed by LookOnArena. Update then glides the camera from where it was to that
 * target. On the province screen, ZoomUpdate turns touches (or mouse buttons in the editor) into
 * edits of the same target. ClampCamPos keeps the view centre within a zoom-dependent radius of
 * the map. The static members reach the enabled instance through _inst, so they need OnEnable to
 * have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Only one instance is expected, because OnEnable overwrites the static _inst and the static look
/// point with its own.
/// </summary>
public class MainMenuCameraController : MonoBehaviour
{
    [SerializeField]
    private Transform _pivotForProfile;
    [SerializeField]
    private Transform _pivotForStats;
    [SerializeField]
    private Transform _pivotGlobalMap;
    /// <summary>
    /// Indexed by the province number passed to OnSelectProvince.
    /// </summary>
    [SerializeField]
    private Transform[] _pivotProvinces;
    /// <summary>
    /// Indexed by _lastEvalibleProvince, which OnEnable matches against province profiles sorted by
    /// Model.Order.
    /// </summary>
    [SerializeField]
    private Transform[] _centerProvinces;
    /// <summary>
    /// Only the y heights of the two zoom transforms are used: they set the zoom range, where
    /// normal 0 is at the min height and 1 at the max, and the height bounds for a pinch.
    /// </summary>
    [SerializeField]
    private Transform _minZoomLevel;
    [SerializeField]
    private Transform _maxZoomLevel;
    /// <summary>
    /// Its up vector and position define the plane that touches and view rays are projected onto.
    /// Its local space, including its scale, gives the units of the clamp radius in ClampCamPos.
    /// </summary>
    [SerializeField]
    private Transform _mapGabarite;
    [SerializeField]
    private AudioSource changeZoomAudio;

    public static Action OnLerpingStateChanged;

    private static bool isLerpingNow = false;
    /// <summary>
    /// Update sets this every frame, but the event fires only when the value actually changes.
    /// </summary>
    public static bool IsLerpingNow
    {
        get => isLerpingNow;
        set
        {
            if (isLerpingNow == value)
                return;
            isLerpingNow = value;
            OnLerpingStateChanged?.Invoke();
        }
    }

    /// <summary>
    /// Offset in camera-local space, added to the target position before ClampCamPos casts its view
    /// ray. It is converted with the current transform's TransformVector, not with the target
    /// rotation.
    /// </summary>
    [SerializeField]
    private Vector3 _cameraCenterOffsetLocal = new Vector3(-0.2f, 0, 0);

    /// <summary>
    /// While globalBlocker is set, Update returns at once, so the camera neither follows input nor
    /// finishes its glide. blockInput only makes GetTouches return no touches, and the glide
    /// continues.
    /// </summary>
    public static bool globalBlocker = false;
    public static bool blockInput = false;

    public enum ZoomLevels
    { 
        GobalMap,
        Province
    }

    /// <summary>
    /// -1 means no province is selected, and StatusUpdate then uses the global map pivot.
    /// </summary>
    private int currentProvince = -1;

    /// <summary>
    /// Max height minus min height, set in OnEnable and used as the divisor of ZoomLevelNormal.
    /// </summary>
    private float _zoomDiapazon = 1;
    private Plane _mapPlane;

    /// <summary>
    /// Update reports Province at or below this normal zoom and GobalMap above it.
    /// </summary>
    private float _provinceZoomNormalLevel = 0.3f;

    private static ZoomLevels _currentZoomLevel;


    public static Action<ZoomLevels> OnZoomChanged;

    public static Action<float> OnZoomLevelNormalChanged;

    /// <summary>
    /// Like IsLerpingNow, this raises OnZoomChanged only when the level changes.
    /// </summary>
    public static ZoomLevels CurrentZoomLevel
    {
        get => _currentZoomLevel;
        set
        {
            if (_currentZoomLevel == value)
                return;
            _currentZoomLevel = value;
            OnZoomChanged?.Invoke(_currentZoomLevel);
        }
    }

    private static MainMenuCameraController _inst;
    /// <summary>
    /// Index into _centerProvinces of the province that zooming in heads toward.
    /// </summary>
    private static int _lastEvalibleProvince;

    private static Transform _costumeLookPivot;
    /// <summary>
    /// When set, the arena and province screens use the look point instead of the province pivot. A
    /// one-finger drag that moves the map or OnDisable clears it.
    /// </summary>
    private static bool _needCosumPivotForProvince;

    /// <summary>
    /// Glide progress from prevPos/prevRot to the target, reset to 0 by StatusUpdate. Once it
    /// reaches 1, Update puts the transform exactly on the target every frame, so later edits to
    /// the target from touch or zoom take effect at once.
    /// </summary>
    private float lerpTime;

    private Vector3 prevPos;
    private Quaternion prevRot;

    /// <summary>
    /// Written by StatusUpdate, ZoomUpdate, the ZoomLevelNormal setter and ClampCamPos.
    /// </summary>
    private Vector3 targetPos;
    private Quaternion targetRot;

    public static float ZoomLevelNormal
    {
        get
        {
            // Worked from the target height, not the current transform. Example: min y 10, max y
            // 30, target y 16 gives (16 - 10) / 20 = 0.3.
            return (_inst.targetPos.y - _inst._minZoomLevel.position.y) / _inst._zoomDiapazon;
        }
        set
        {
            float torgetVal = Mathf.Clamp01(value);
            // An unchanged value returns before any move or event.
            if (ZoomLevelNormal == torgetVal)
                return;
            var delta = torgetVal - ZoomLevelNormal;
            var resultTargetPos = _inst.targetPos;
            // Zooming out: a horizontal plane is placed delta × range above the target, and the
            // target moves backward along its view direction until it reaches that plane. Example:
            // normal 0.2 set to 0.5 with range 20 puts the plane 6 units up, so the target climbs
            // 6 units to normal 0.5.
            if (delta > 0)
            {
                Plane plane = 
                    new Plane(delta > 0 ? Vector3.down: Vector3.up, _inst.targetPos + (Vector3.up * delta * _inst._zoomDiapazon));
                var ray = new Ray(_inst.targetPos, delta > 0 ? _inst.targetRot * Vector3.back : _inst.targetRot * Vector3.forward);
                float distance;
                // When the backward ray misses the plane, for instance when the view does not
                // point downward, the target stays put, but the clamp and the event still run.
                if (plane.Raycast(ray, out distance))
                {
                    resultTargetPos = ray.GetPoint(distance);
                }
            }
            else
            {
                // Zooming in: the target moves toward the centre of the last available province.
                var pivot = _inst._centerProvinces[_lastEvalibleProvince];
                var dir = pivot.position - _inst.targetPos;
                dir.Normalize();
                var rayDir = _inst.targetRot * Vector3.forward;
                // This turns dir further by the angle between the view direction and dir. When the
                // centre lies straight along the view direction, dir is left unchanged.
                dir = Quaternion.FromToRotation(rayDir, dir) * dir;
                // delta is negative here, so the target advances |delta| × range along dir. For
                // example, delta -0.1 with range 20 moves it 2 units.
                resultTargetPos -= dir * delta * _inst._zoomDiapazon;
                
            }
            _inst.targetPos = resultTargetPos;

            // The clamp can shift the target within the map plane, and the event reports the
            // normal value after that shift.
            _inst.ClampCamPos();
            OnZoomLevelNormalChanged?.Invoke(ZoomLevelNormal);
        }
    }

    /// <summary>
    /// Does nothing when the arena has no scene object.
    /// </summary>
    public static void LookOnArena(PeldaTia.Framework.Data.Profiles.WorldMap.ArenaProfileBase arena)
    { 
        var arenaObj = ArenaTrigger.GetArenaObject(arena);
        if (arenaObj == null)
            return;
        // The look point ends up at the min zoom height and the same distance along world +z from
        // the arena, a 45-degree view. Example: arena y 0 and min zoom y 10 place it 10 up and 10
        // forward.
        var deltaHeight = _inst._minZoomLevel.position.y - arenaObj.transform.position.y;

        _costumeLookPivot.position = arenaObj.transform.position;
        _costumeLookPivot.position += (Vector3.up + Vector3.forward)* deltaHeight;
        _costumeLookPivot.LookAt(arenaObj.transform.position +Vector3.up * 2.5f);
        _needCosumPivotForProvince = true;
        // The look point only becomes the target if the current screen is arena or province.
        // Otherwise the flag waits for a later StatusUpdate on such a screen.
        _inst.StatusUpdate();

        var arenaTrigger = arenaObj.GetComponent<ArenaTrigger>();
        arenaTrigger.PlayUnlockEffect();
    }

    public static void LookOnQuestArena(PeldaTia.Framework.Data.Profiles.Quests.QuestProfileBase questProfile)
    {
        PeldaTia.Framework.Data.Profiles.WorldMap.ArenaProfileBase arena = null;
        // Finds any one ArenaTrigger, then collects every trigger under that trigger's parent,
        // inactive ones included.
        var arenaTriggers = FindObjectOfType<ArenaTrigger>().transform.parent.GetComponentsInChildren<ArenaTrigger>(true).ToList();
        for (int i = 0; i < arenaTriggers.Count; i++)
        {
            var arenaProfile = arenaTriggers[i].ArenaProfile;
            if (arenaProfile == null)
                continue;
            var arenaStatus = PlayerDataManager.GetArenaStatus(arenaProfile.Id);
            // An arena qualifies when it is not locked, holds the quest, and the player's current
            // level is in its range.
            if (arenaStatus != PeldaTia.ArenaStatus.Locked && 
                questProfile.HasQuestInArena(arenaProfile) &&
                arenaProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar().GetCurrentLevel()))
            {
                // There is no break, so the last qualifying arena in hierarchy order wins. If none
                // qualifies, the camera does not move.
                arena = arenaProfile;
            }
        }

        if (arena != null)
        {
            LookOnArena(arena);
        }
    }

    private void OnEnable()
    {
        // A fresh look-point object is created on every enable.
        _costumeLookPivot = new GameObject("costumLookPoint").transform;
        
        // Must be assigned before StatusUpdate and before any static accessor reads _inst.
        _inst = this;
        _lastEvalibleProvince = 0;
        var profiles = PeldaTia.Framework.Data.Profiles.EntityProfilesDb.GetProfiles<PeldaTia.Framework.Data.Profiles.WorldMap.ProvinceProfileBase>().OrderBy(x => x.Model.Order).ToArray();
        // Walks down from the last index and stops before 0, so index 0 is the fallback when no
        // later province has an unlocked first city. Provinces without cities are skipped.
        // profiles needs at least as many entries as _centerProvinces.
        for (int i = _inst._centerProvinces.Length - 1; i > 0; i--)
        {
            if (profiles[i].Model.Cities.Count == 0)
                continue;
            if (PlayerDataManager.GetArenaStatus(profiles[i].Model.Cities[0]) != PeldaTia.ArenaStatus.Locked) 
            {
                _lastEvalibleProvince = i;
                break;
            }
        }


        _mapPlane = new Plane(_mapGabarite.up, _mapGabarite.position);
        // Must be non-zero before Update divides by it in ZoomLevelNormal.
        _zoomDiapazon = _maxZoomLevel.position.y - _minZoomLevel.position.y;
        StatusUpdate();
        // Every screen switch re-targets the camera.
        PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance.UIControl.OnSwitchScreen.AddListener(StatusUpdate);
        ProvinceTrigger.OnSelectProvince += OnSelectProvince;
    }

    private void OnDisable()
    {
        ProvinceTrigger.OnSelectProvince -= OnSelectProvince;
        _needCosumPivotForProvince = false;
        // Stopping a glide that is still running raises OnLerpingStateChanged.
        IsLerpingNow = false;
        if (PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance == null)
            return;
        PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance.UIControl.OnSwitchScreen.RemoveListener(StatusUpdate);
    }

    private void OnSelectProvince(int num)
    {
        targetTransform = null;
        // The number becomes an index into _pivotProvinces in StatusUpdate.
        currentProvince = num;
        StatusUpdate();
    }
    private Transform targetTransform;
    /// <summary>
    /// Restarts the glide from the camera's current pose and plays the zoom sound on every call,
    /// including on the marathon screen.
    /// </summary>
    private void StatusUpdate()
    {
        prevPos = transform.position;
        prevRot = transform.rotation;
        lerpTime = 0f;
        Transform trans = null;
        changeZoomAudio.volume = PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance.Audio.SoundVolume;
        changeZoomAudio.Play();

        var screenType = PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance.UIControl.CurrentScreen.ScreenType;
        switch (screenType)
        {
            case PeldaTia.Features.UI.UIController.ScreenTypes.marathon:
                {
                // The target is left as it was. Because the glide restarts from the current pose,
                // the camera keeps heading for the old target.
                return;
                }

            case PeldaTia.Features.UI.UIController.ScreenTypes.profile:
                    {
                        trans = _pivotForProfile;
                        break;
                    }
                case PeldaTia.Features.UI.UIController.ScreenTypes.statUpgrades:
                    {
                        trans = _pivotForStats;
                        break;
                    }
                case PeldaTia.Features.UI.UIController.ScreenTypes.statDetails:
                    {
                        trans = _pivotForStats;
                        break;
                    }
                // The dialog screen ignores the arena look point and uses only the province or
                // global pivot.
                case PeldaTia.Features.UI.UIController.ScreenTypes.dialog:
                    {
                        if (currentProvince < 0)
                        {
                            trans = _pivotGlobalMap;
                        }
                        else
                        {
                            trans = _pivotProvinces[currentProvince];
                        }
                        break;
                    }
                case PeldaTia.Features.UI.UIController.ScreenTypes.arena:
                case PeldaTia.Features.UI.UIController.ScreenTypes.province:
                    {
                        if (_needCosumPivotForProvince)
                        {
                            trans = _costumeLookPivot;
                        }
                        else
                        {
                            if (currentProvince < 0)
                            {
                                trans = _pivotGlobalMap;
                            }
                            else
                            {
                                trans = _pivotProvinces[currentProvince];
                            }
                        }
                        break;
                    }
            }
        // Screens not listed in the switch fall back to the global map pivot.
        if (trans == null)
        {
            trans = _pivotGlobalMap;
        }
        targetTransform = trans;
            targetPos = trans.position;
            targetRot = trans.rotation;
    }

    public static bool BlockedByUi { get => _blockedByUI; }

    private void Update()
    {
        if (globalBlocker)
        {
            // Dropping the synthetic touches keeps a held editor press from resuming after the
            // block ends.
            _editorOnlyTouches.Clear();
            return;
        }

        // Reads the target height, so the level switches as soon as a zoom edits the target,
        // before the camera arrives.
        if (ZoomLevelNormal > _provinceZoomNormalLevel)
        {
            CurrentZoomLevel = ZoomLevels.GobalMap;
        }
        else
        {
            CurrentZoomLevel = ZoomLevels.Province;
        }
        

        ZoomUpdate();

        if (lerpTime < 1)
        {
            // The speed is sin(π × lerpTime) × 5 per second, clamped to 0.001..3. It starts near
            // the 0.001 floor, reaches 3 at about lerpTime 0.2, and slows again near 1. Without
            // the floor, the glide would stay stuck at exactly 0, where the sine is 0.
            lerpTime += Time.unscaledDeltaTime * Mathf.Clamp(Mathf.Sin(Mathf.PI * lerpTime) * 5, 0.001f, 3f);
        }

        // Vector3.Lerp and Quaternion.Lerp clamp t, so a lerpTime slightly over 1 lands exactly on
        // the target.
        transform.position =  Vector3.Lerp(prevPos, targetPos, lerpTime);
        transform.rotation =  Quaternion.Lerp(prevRot, targetRot, lerpTime);
        IsLerpingNow = lerpTime < 1; 
    }

    public static bool ZoomingOrMoving { get => _zoomingOrMoving; }

    private static bool _blockedByUI = false;
    private static bool _zoomingOrMoving = false;
    public float _delayForZoomMovingState = 0;

    private List<int> _currentFingers = new List<int>();
    private Dictionary<int, Vector2> _touchStartPositions = new Dictionary<int, Vector2>();
    private void ZoomUpdate()
    {
        _blockedByUI = false;
        // ZoomingOrMoving stays true for 0.2 s of scaled time after the last finger movement.
        // ProvinceTrigger.HandleClick reads it to ignore a click that ends a drag.
        if (_delayForZoomMovingState > 0)
        {
            _delayForZoomMovingState -= Time.deltaTime;
        }
        else
        {
            _zoomingOrMoving = false;
        }

        var touches = GetTouches();

        // Input is tracked only on the province screen. Leaving it, or lifting all fingers,
        // forgets every tracked finger.
        if (PeldaTia.SingletonBlueprint<PeldaTia.Core.GameManager>.Instance.UIControl.CurrentScreen.ScreenType != PeldaTia.Features.UI.UIController.ScreenTypes.province ||
            _blockedByUI ||
            touches.Length == 0)
        {
            _currentFingers.Clear();
            _touchStartPositions.Clear();
            return;
        }

        foreach (var touch in touches)
        {
            // A touch over UI that is not pressing a province sets the block for the rest of this
            // frame. Touches that begin after it in the same frame are then not tracked, and
            // ProvinceTrigger reads the flag through BlockedByUi.
            if (EventSystem.current.IsPointerOverGameObject(touch.fingerId) &&
                !ProvinceTrigger.IsAnyProvincePressedBy(touch.fingerId))
            {
                _blockedByUI = true;
            }

            if (touch.phase == TouchPhase.Began && !_blockedByUI)
            {
                // A repeated Began moves the finger to the end of the list and resets its start
                // position.
                if (_currentFingers.Contains(touch.fingerId))
                {
                    _currentFingers.Remove(touch.fingerId);
                }
                _currentFingers.Add(touch.fingerId);

                if (_touchStartPositions.ContainsKey(touch.fingerId))
                {
                    _touchStartPositions.Remove(touch.fingerId);
                }
                _touchStartPositions.Add(touch.fingerId, touch.position);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                _currentFingers.Remove(touch.fingerId);
                _touchStartPositions.Remove(touch.fingerId);
            }
        }
        if (_currentFingers.Count == 0)
        {
            return;
        }

        var currentTouches = new List<Touch>();
        // _currentFingers and _touchStartPositions are always added to and removed from together,
        // so the start-position lookup below has a key. currentTouches keeps the order in which
        // fingers went down.
        foreach (var fingerID in _currentFingers)
        {
            foreach (var touch in touches)
            {
                if (fingerID == touch.fingerId)
                {
                    currentTouches.Add(touch);
                    // Counts as movement once a finger is more than 1% of the screen width from
                    // where it went down, for example 10.8 px on a 1080 px wide screen.
                    if ((_touchStartPositions[fingerID] - touch.position).magnitude > 0.01f * Screen.width)
                    {
                        _zoomingOrMoving = true;
                        _delayForZoomMovingState = 0.2f;
                    }
                }
            }
        }


        if (currentTouches.Count == 0)
        {
            return;
        }

        if (_zoomingOrMoving)
        {
            _delayForZoomMovingState = 0.2f;
        }

        var prevPositions = new List<Vector3>();
        var newPositions = new List<Vector3>();

        foreach (var currentTouch in currentTouches)
        {
            // Both the previous screen position (position minus deltaPosition) and the current one
            // are projected onto the map plane. A touch is dropped if either ray misses.
            var ray = Camera.main.ScreenPointToRay(currentTouch.position - currentTouch.deltaPosition);
            float dist = 0;

            if (_mapPlane.Raycast(ray, out dist))
            {
                var prevVector = ray.GetPoint(dist);

                ray = Camera.main.ScreenPointToRay(currentTouch.position);
                if (_mapPlane.Raycast(ray, out dist))
                {
                    var newVector = ray.GetPoint(dist);

                    prevPositions.Add(prevVector);
                    newPositions.Add(newVector);
                }
            }

        }
        if (prevPositions.Count == 0)
        {
            return;
        }

            // Three or more projected touches leave the target unmoved except for the clamp below.
            if (prevPositions.Count == 1)
        {
            var move = newPositions[0] - prevPositions[0];
            if (move != Vector3.zero)
            {
                _needCosumPivotForProvince = false;
            }
            // Moving the camera opposite to the finger's world motion keeps the same map point
            // under the finger. Example: a finger sliding 2 units east moves the target 2 units
            // west.
            targetPos -= move;
        }
        else if (prevPositions.Count == 2)
        {
            float prevDist = (Vector3.Distance(prevPositions[0], prevPositions[1]));
            float newDist = (Vector3.Distance(newPositions[0], newPositions[1]));

            Vector3 prevVector = prevPositions[0] - prevPositions[1];
            Vector3 newVector = newPositions[0] - newPositions[1];

            Vector3 prevCenter = prevPositions[1] + prevVector / 2;
            Vector3 newCenter = newPositions[1] + newVector / 2;

            // The angle is negated, so the camera turns against the fingers' twist.
            float angle = -Vector3.SignedAngle(prevVector, newVector, Vector3.up);
            // This is the change in world distance between the two fingers. Spreading them from 2
            // to 3 units gives 1, which moves the target 1 unit along the camera's forward
            // direction, closer to the map.
            float dist = (newDist - prevDist);

            Vector3 resultPos = targetPos + Camera.main.transform.forward * dist;
            // The bounds are strict. A result outside them drops both the zoom step and the pan by
            // the midpoint shift.
            if (resultPos.y < _maxZoomLevel.position.y && resultPos.y > _minZoomLevel.position.y)
            {
                targetPos = resultPos;
                targetPos -= newCenter - prevCenter;

            }



            // The twist applies even when the zoom was rejected. It swings the target around the
            // new finger midpoint about world up and turns the target rotation by the same amount.
            Vector3 rotCenter = targetPos - newCenter;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.up);
            rotCenter = q * rotCenter;
            targetPos = newCenter + rotCenter;

            targetRot = q * targetRot;
        }
        ClampCamPos();
	}

    /// <summary>
    /// Casts the view ray from the offset target onto the map plane and finds where the view centre
    /// lands in _mapGabarite local space. That point is pulled back inside a radius of clamp01(1 -
    /// (z² + 0.1)), where z is ZoomLevelNormal, and the target moves by the same correction.
    /// Nothing is clamped if the ray misses the plane.
    /// </summary>
    private void ClampCamPos()
    {
        var ray = new Ray(targetPos + transform.TransformVector(_cameraCenterOffsetLocal), targetRot* Vector3.forward);
        float dist;
        if(_mapPlane.Raycast(ray, out dist))
        {
            var minPos = ray.GetPoint(dist);
            var localPos = _mapGabarite.InverseTransformPoint(minPos);
            // Example radii: 0.9 at zoom 0, 0.65 at zoom 0.5, and 0 from about zoom 0.95 up, where
            // the view centre is pinned to the map origin.
            var clampedLocalPos= Vector3.ClampMagnitude(localPos, Mathf.Clamp01(1 - (ZoomLevelNormal * ZoomLevelNormal + 0.1f)));
            var clampPos = _mapGabarite.TransformPoint(clampedLocalPos);
            targetPos += (clampPos - minPos);
        }
    }

    private List<Touch> _editorOnlyTouches = new List<Touch>();
    /// <summary>
    /// Returns no touches while input is blocked. In the editor, the mouse buttons are turned into
    /// synthetic touches; on a device, the real touches are returned.
    /// </summary>
    private Touch[] GetTouches()
    {
        if (_blockedByUI || blockInput)
        {
            _editorOnlyTouches.Clear();
            return new Touch[0];
        }

        if (Application.isEditor)
        {
            var pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Touches that ended on the previous call are removed here, so each Ended is reported
            // for exactly one frame.
            for (int i = 0; i < _editorOnlyTouches.Count; i++)
            {
                if (_editorOnlyTouches[i].phase == TouchPhase.Ended)
                {
                    _editorOnlyTouches.RemoveAt(i);
                    i--;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                var touch = new Touch();
                touch.phase = TouchPhase.Began;
                touch.rawPosition = pos;
                touch.position = touch.rawPosition;
                touch.fingerId = 0;
                _editorOnlyTouches.Add(touch);
            }
            else if (Input.GetMouseButton(0))
            {
                for (int i = 0; i < _editorOnlyTouches.Count; i++)
                {
                    if (_editorOnlyTouches[i].fingerId == 0)
                    {
                        var touch = _editorOnlyTouches[i];
                        touch.phase = TouchPhase.Moved;
                        touch.deltaPosition = pos - touch.position;
                        touch.position = pos;
                        // An updated touch is re-appended, which moves it to the end of the list.
                        _editorOnlyTouches.RemoveAt(i);
                        _editorOnlyTouches.Add(touch);
                        break;
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                for (int i = 0; i < _editorOnlyTouches.Count; i++)
                {
                    if (_editorOnlyTouches[i].fingerId == 0)
                    {
                        var touch = _editorOnlyTouches[i];
                        touch.phase = TouchPhase.Ended;
                        _editorOnlyTouches.RemoveAt(i);
                        _editorOnlyTouches.Add(touch);
                        break;
                    }
                }
            }

            // The right button acts as finger 1, placed 200 px to the right of the mouse.
            pos += Vector2.right * 200;
            if (Input.GetMouseButtonDown(1))
            {
                var touch = new Touch();
                touch.phase = TouchPhase.Began;
                touch.rawPosition = pos;
                touch.position = touch.rawPosition;
                touch.fingerId = 1;
                _editorOnlyTouches.Add(touch);
            }
            else if (Input.GetMouseButton(1))
            {
                for (int i = 0; i < _editorOnlyTouches.Count; i++)
                {
                    if (_editorOnlyTouches[i].fingerId == 1)
                    {
                        // Finger 1 keeps the position it was pressed at and a zero delta. Dragging
                        // with the left button while the right is held therefore pinches and
                        // twists around a fixed point.
                        var touch = _editorOnlyTouches[i];
                        touch.phase = TouchPhase.Moved;
                        _editorOnlyTouches.RemoveAt(i);
                        _editorOnlyTouches.Add(touch);
                        break;
                    }
                }
            }

            if (Input.GetMouseButtonUp(1))
            {
                for (int i = 0; i < _editorOnlyTouches.Count; i++)
                {
                    if (_editorOnlyTouches[i].fingerId == 1)
                    {
                        var touch = _editorOnlyTouches[i];
                        touch.phase = TouchPhase.Ended;
                        _editorOnlyTouches.RemoveAt(i);
                        _editorOnlyTouches.Add(touch);
                        break;
                    }
                }
            }

            return _editorOnlyTouches.ToArray();

        }

        return Input.touches;
    }
}
