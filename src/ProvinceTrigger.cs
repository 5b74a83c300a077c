/*
 * Makes a province on the map clickable, and broadcasts its number through OnSelectProvince so the
 * camera controller can fly to that province's pivot. Province 0 counts as available whenever it
 * has cities, and its first city's arena is forced unlocked on enable. Other provinces need that
 * arena to be unlocked. Locked provinces get a tint and a blocking mesh, and colliders and image
 * raycasts work only at the GobalMap zoom level. A static list of pressed pointers lets the camera
 * tell a press on a province apart from one on other UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PeldaTia;

public class ProvinceTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public static Action<int> OnSelectProvince;

    [SerializeField]
    private int _provinceNum;
    [SerializeField]
    private GameObject _povinceText;

    /// <summary>
    /// Shared by every province, so disabling any one province clears the presses of all of them.
    /// </summary>
    private static List<int> currentPressIDs = new List<int>();

    private ProvinceProfileBase Province;

    private Collider _collider;
    private GameObject _blockedRender;
    private Button uiBtn;
    private Image baseImage;
    private Color provinceColor;
    private Color blockedColor = new Color(0.7f, 0, 0.5f);

    void Start()
    {
        uiBtn = GetComponent<Button>();
        if (uiBtn != null) 
        {
            // When a Button is present, its click and the OnMouseUp message take the same path.
            uiBtn.onClick.AddListener(OnMouseUp);
        }
        baseImage = GetComponent<Image>();
        if (baseImage != null)
        {
            provinceColor = baseImage.color;
            if (!IsProvinceEvalible())
            {
                baseImage.color = blockedColor;
            }
        }

        var images = GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            if (image.raycastTarget)
            {
                _raycastedImages.Add(image);
            }
        }
        // OnEnable runs before Start, so on the first enable baseImage and _raycastedImages are
        // still empty. This call applies the zoom state to them.
        OnZoom(MainMenuCameraController.CurrentZoomLevel);
    }
    private List<Image> _raycastedImages = new List<Image>();

    private void OnEnable()
    {
        var mRender = GetComponentInChildren<MeshRenderer>();
        if (mRender != null)
        {
            _blockedRender = mRender.gameObject;
        }
        // A number beyond the number of province profiles destroys this object. A negative number
        // leaves Province null, so the province counts as unavailable.
        if (_provinceNum >= EntityProfilesDb.GetProfiles<ProvinceProfileBase>().Length)
        {
            Destroy(gameObject);
            return;
        }

        if (_provinceNum >= 0)
        {
            // Profiles are ordered by Model.Order, the same order the camera controller uses.
            Province = EntityProfilesDb.GetProfiles<ProvinceProfileBase>().OrderBy(x => x.Model.Order).ToArray()[_provinceNum];
            if (_provinceNum == 0 && PrilaVo.Framework.Systems.PlayerDataManager.GetArenaStatus(Province.Model.Cities[0]) == PeldaTia.ArenaStatus.Locked)
            {
                PrilaVo.Framework.Systems.PlayerDataManager.SetArenaStatus(Province.Model.Cities[0], PeldaTia.ArenaStatus.Unlocked);
            }
        }

        _collider = GetComponent<Collider>();
        MainMenuCameraController.OnZoomChanged += OnZoom;
        OnZoom(MainMenuCameraController.CurrentZoomLevel);
        if (_povinceText != null)
        {
            _povinceText.SetActive(IsProvinceEvalible());
            _povinceText.GetComponent<Text>().text = Province.GetLocalizedName();
        }

        if (baseImage != null)
        {
            if (IsProvinceEvalible())
            {
                baseImage.color = provinceColor;
            }
            else
            {
                baseImage.color = blockedColor;
            }

        }
    }

    private void OnDisable()
    {
        currentPressIDs.Clear();
        MainMenuCameraController.OnZoomChanged -= OnZoom;
    }

    private void OnMouseUp()
    {
        // Without a Button, a release while the camera reports a UI block is ignored.
        if (uiBtn == null && MainMenuCameraController.BlockedByUi)
            return;

        HandleClick();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        currentPressIDs.Add(eventData.pointerId);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        currentPressIDs.Remove(eventData.pointerId);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        currentPressIDs.Remove(eventData.pointerId);
    }

    public static bool IsAnyProvincePressedBy(int pointerID)
    {
        return currentPressIDs.Contains(pointerID);
    }

    private bool IsProvinceEvalible()
    {
        if (Province == null)
        {
            return false;
        }
        if (Province.Model.Cities.Count == 0)
        {
            return false;
        }

        // The index 0 exception here matches the unlock that OnEnable forces.
        if (_provinceNum != 0 && PrilaVo.Framework.Systems.PlayerDataManager.GetArenaStatus(Province.Model.Cities[0]) == PeldaTia.ArenaStatus.Locked)
        {
            return false;
        }

        return true;
    }

    private void OnZoom(MainMenuCameraController.ZoomLevels level)
    {
        if (_collider != null)
        {
            // The collider accepts clicks only on the global map and only for an available
            // province. The blocked mesh shows the opposite case at the same zoom level.
            _collider.enabled = level == MainMenuCameraController.ZoomLevels.GobalMap && IsProvinceEvalible();
        }
        if (_blockedRender != null)
        {
            _blockedRender.SetActive(!IsProvinceEvalible() && level == MainMenuCameraController.ZoomLevels.GobalMap);
        }

        foreach(var image in _raycastedImages)
        {
            // Images stop catching raycasts at the Province zoom level, so presses fall through to
            // the camera's drag handling.
            image.raycastTarget = level == MainMenuCameraController.ZoomLevels.GobalMap;
        }
    }

    private void HandleClick()
    {
        // Ignores a click that ends a drag or pinch, which stays flagged for 0.2 s after the last
        // movement.
        if (MainMenuCameraController.ZoomingOrMoving)
            return;
        OnSelectProvince?.Invoke(_provinceNum);
    }
}
