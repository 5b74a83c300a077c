/*
 * Drives the camera's normal zoom (0 = closest, 1 = farthest) from a slider and plus/minus
 * buttons. Each frame the slider is synced from ZoomLevelNormal. A button press starts a short job
 * that nudges the zoom by the frame time until about 0.1 has been added or removed. It needs an
 * enabled MainMenuCameraController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZoomMapUIElement : MonoBehaviour
{
    [SerializeField]
    private Button _plusBtn;
    [SerializeField]
    private Button _minusBtn;
    [SerializeField]
    private Slider _slider;


    // Start is called before the first frame update
    void Start()
    {
        _plusBtn.onClick.AddListener(OnPlus);
        _minusBtn.onClick.AddListener(OnMinus);
        _slider.onValueChanged.AddListener(OnSliderValueChanged);

        MainMenuCameraController.OnZoomLevelNormalChanged += OnZoomChanged;

    }
    private void OnDestroy()
    {
        MainMenuCameraController.OnZoomLevelNormalChanged -= OnZoomChanged;
    }

    // Update is called once per frame
    void Update()
    {
        var normalLevel = Mathf.Clamp(MainMenuCameraController.ZoomLevelNormal, 0.001f, 1);
        // Plus is usable above 0.01 (more zoom-in is possible) and minus below 1.
        _plusBtn.interactable = normalLevel > 0.01;
        _minusBtn.interactable = normalLevel < 1;
        // Setting the slider raises onValueChanged, which writes the same value back. The setter
        // returns early on an equal value.
        _slider.value = MainMenuCameraController.ZoomLevelNormal; 
        _currentJob?.Invoke(Time.deltaTime);
    }

    private void OnPlus()
    {
        _jobZoomDelta = 0.1f;
        // Plus lowers the normal value, which zooms in. Pressing again restarts the 0.1 budget.
        _currentJob = JobZoomDownUpdate;
    }

    private void OnMinus()
    {
        _jobZoomDelta = 0.1f;
        _currentJob = JobZoomGrowUpdate;
    }

    private Action<float> _currentJob;
    private float _jobZoomDelta;
    private void JobZoomGrowUpdate(float deltaTime)
    {
        if (_jobZoomDelta <= 0)
        {
            _currentJob = null;
            return;
        }
        // The budget is checked before it is spent, so the last frame can overshoot. At 60 fps,
        // six frames of about 0.0167 each move roughly 0.1.
        _jobZoomDelta -= deltaTime;
        MainMenuCameraController.ZoomLevelNormal += deltaTime;
    }

    private void JobZoomDownUpdate(float deltaTime)
    {
        if (_jobZoomDelta <= 0)
        {
            _currentJob = null;
            return;
        }
        _jobZoomDelta -= deltaTime;
        MainMenuCameraController.ZoomLevelNormal -= deltaTime;
    }

    private void OnSliderValueChanged(float value)
    {
        // Values outside 0..1 are clamped by the setter.
        MainMenuCameraController.ZoomLevelNormal = value;
    }

    private void OnZoomChanged(float value)
    {
    }
}
