/*
 * Crossfades a RawImage showing the avatar's render texture whenever the avatar spawner respawns
 * or hides its avatar. Before a respawn, the current frame is copied into a frozen texture, which
 * then fades out. Once alpha reaches zero, the live texture is restored and faded back in. Hooks
 * are added in OnEnable and removed in OnDisable, which also restores the live texture and full
 * opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRawImage : MonoBehaviour
{
    private RawImage _rawImage;
    private float _targetAlpha;
    private float _currentAlpha;
    private RenderTexture _copyTexture;
    
    /// <summary>
    /// The live texture assigned to the RawImage, captured on enable; every frozen copy matches its
    /// size, depth and format.
    /// </summary>
    private RenderTexture _mainTexture;

    private void OnEnable()
    {
        _rawImage = GetComponent<RawImage>();
        _mainTexture = _rawImage.mainTexture as RenderTexture;
        AwatarSpawner.OnBeforeRespawn += OnCameraDeactivated;
        AwatarSpawner.OnBeforeHide += BeforeHide;
        AwatarSpawner.OnAfterShow += AfterShow;

        _rawImage.color = new Color(1,1,1,1);
        _currentAlpha = 1;
        _targetAlpha = 1;
    }

    private void OnDisable()
    {
        _rawImage.texture = _mainTexture;
        _rawImage.color = new Color(1, 1, 1, 1);
        _currentAlpha = 1;
        _targetAlpha = 1;

        AwatarSpawner.OnBeforeRespawn -= OnCameraDeactivated;
        AwatarSpawner.OnBeforeHide -= BeforeHide;
        AwatarSpawner.OnAfterShow -= AfterShow;
    }

    void Update()
    {
        // Idle when no fade is pending.
        if (_currentAlpha == _targetAlpha)
        {
            return;
        }

        // Alpha moves 2 units per second, so 1 to 0 takes 0.5 s; the shown alpha is cubed, e.g.
        // 0.5 displays as 0.125.
        _currentAlpha = Mathf.MoveTowards(_currentAlpha, _targetAlpha, Time.deltaTime * 2);
        _rawImage.color = new Color(1, 1, 1, _currentAlpha * _currentAlpha * _currentAlpha);
        
        // MoveTowards clamps to the target, so exactly 0 is reached; the live texture is swapped
        // in and faded back up over another 0.5 s.
        if (_currentAlpha == 0)
        {
            _rawImage.texture = _mainTexture;
            _targetAlpha = 1;
        }
    }

    private void OnCameraDeactivated()
    {
        _targetAlpha = 0;
        ReleaseCopyTexture();
        // The copy uses identical dimensions and format so Graphics.CopyTexture can copy it
        // directly.
        _copyTexture = new RenderTexture(_mainTexture.width, _mainTexture.height, _mainTexture.depth, _mainTexture.format);
        Graphics.CopyTexture(_mainTexture, _copyTexture);
        _rawImage.texture = _copyTexture;
    }

    /// <summary>
    /// Freezes the last frame without starting a fade, so the copy stays until AfterShow restores
    /// the live texture.
    /// </summary>
    private void BeforeHide()
    {
        ReleaseCopyTexture();
        _copyTexture = new RenderTexture(_mainTexture.width, _mainTexture.height, _mainTexture.depth, _mainTexture.format);
        Graphics.CopyTexture(_mainTexture, _copyTexture);
        _rawImage.texture = _copyTexture;
    }


    private void AfterShow()
    {
        _rawImage.texture = _mainTexture;
    }

    // The frozen copy from the previous call is freed before a new one is made.
    private void ReleaseCopyTexture()
    {
        if (_copyTexture != null)
        {
            _copyTexture.Release();
            Destroy(_copyTexture);
        }
    }
}
