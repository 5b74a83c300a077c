/*
 * Masks avatar rebuilds with a snapshot. Just before PlayerVisualizator destroys a model, the main
 * camera renders one frame into a screen-sized RenderTexture shown on this RawImage, which then
 * fades out. Snapshots are taken and kept only while the current UI screen is one of the listed
 * types. The texture is created on enable and released on disable.
 */
using UnityEngine;
using PeldaTia.Core;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine.Events;
using PeldaTia.Features.UI;
using UnityEngine.UI;

public class PrevAwatarInstShower : MonoBehaviour
{
    RenderTexture _rendText;

    RawImage _rawImage;

    float _deleayToHideRaw = 0;

    [SerializeField]
    UIController.ScreenTypes[] _screensTypes = new[] { UIController.ScreenTypes.profile, UIController.ScreenTypes.statUpgrades, UIController.ScreenTypes.statDetails };

    private void OnEnable()
    {

        _rawImage = GetComponent<RawImage>();
        _rawImage.enabled = true;

        PlayerVisualizator.OnBeforeDestroyPlayer += OnBeforeDestroy;

        // The 24-bit depth buffer lets the 3D scene render with depth testing.
        _rendText = new RenderTexture(Screen.width, Screen.height, 24);

        _rawImage.texture = _rendText;

        GameManager.Instance.UIControl.OnSwitchScreen.AddListener(OnSwitchScreen);
    }
    private void OnDisable()
    {
        PlayerVisualizator.OnBeforeDestroyPlayer -= OnBeforeDestroy;

        if (_rendText != null)
        {
            _rawImage.texture = null;
            _rendText.Release();
            Destroy(_rendText);
            _rendText = null;
        }

        if (GameManager.Instance == null)
        {
            return;
        }

        GameManager.Instance.UIControl.OnSwitchScreen.RemoveListener(OnSwitchScreen);
    }


    void Update()
    {
        // _deleayToHideRaw starts at 0, so the image enabled in OnEnable is hidden on the first
        // frame. After a snapshot it starts at 1 and drops by 2 per second: alpha stays at 1 or
        // more until about 0.17 s, then falls to 0 at 0.5 s, when the image is disabled.
        if (_rawImage.enabled)
        {
            _rawImage.color = new Color(1, 1, 1, _deleayToHideRaw * 1.5f);
            if (_deleayToHideRaw <= 0)
            {
                _rawImage.enabled = false;
            }

            _deleayToHideRaw -= Time.deltaTime * 2;
        }


    }

    void OnSwitchScreen()
    {
        bool havenScreen = false;
        foreach (var item in _screensTypes)
        {
            if (GameManager.Instance.UIControl.CurrentScreen.ScreenType == item)
            {
                havenScreen = true;
                break;
            }
        }

        // Leaving the listed screens hides any snapshot at once.
        if (!havenScreen)
        {
            _rawImage.enabled = false;
        }
    }

    void OnBeforeDestroy()
    {

        if (Camera.main == null)
        {
            return;
        }

        bool haven = false;
        foreach (var item in _screensTypes)
        {
            if (GameManager.Instance.UIControl.CurrentScreen.ScreenType == item)
            {
                haven = true;
                break;
            }
        }


        if (!haven)
        {
            return;
        }


        Camera.main.targetTexture = _rendText;
        Camera.main.Render();
        // Clearing the target sends the main camera's output back to the screen.
        Camera.main.targetTexture = null;


        _rawImage.enabled = true;
        _deleayToHideRaw = 1;
    }
}
