/*
 * Turns pointer presses and drags on a UI element into a joystick value inside the unit circle. It
 * feeds that value to CrossPlatformInput virtual axes and to a UnityEvent, and moves a visible
 * stick to match. OnEnable registers the axes and makes this the static instance. OnPointerDown
 * records where the touch began, OnDrag measures the offset from that point, and OnPointerUp sends
 * zero. The drag handler only stores the stick's offset, and LateUpdate applies it each frame
 * unless the shared tutorial mode is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MobileJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public Animator JoyAnimator;
    public RectTransform Stick;
    /// <summary>
    /// Clamped joystick value from the last drag, never longer than 1; OnPointerUp does not reset
    /// it.
    /// </summary>
    public Vector2 CurrentJoystickPosition { get; private set; }
    /// <summary>
    /// The same value before the length clamp, so it can exceed 1 when the pointer goes past the
    /// movement range.
    /// </summary>
    public Vector2 CurrentJoystickPositionUnclamped { get; private set; }
    public enum AxisOption
    {
        // Options for which axes to use
        Both, // Use both
        OnlyHorizontal, // Only horizontal
        OnlyVertical // Only vertical
    }
    [Range(0, 2)]
    public float MovementRangeMultiplier = 1f; // How far the joystick can be dragged
    public string HorizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
    public string VerticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input
    public AxisOption AxesToUse = AxisOption.Both; // The options for the axes that the still will use
    private bool _useX; // Toggle for using the x axis
    private bool _useY; // Toggle for using the Y axis
    private RectTransform _rectTransform; // Reference to the joystick's transform

    private CrossPlatformInputManager.VirtualAxis _horizontalVirtualAxis;
    private CrossPlatformInputManager.VirtualAxis _verticalVirtualAxis;
    
    /// <summary>
    /// Stick offset in the rect's local units, written by the pointer handlers and applied to Stick
    /// in LateUpdate.
    /// </summary>
    private Vector2 stickOffset;

    static private bool tutorialMode = false;
    /// <summary>
    /// Shared by all instances but acts on the current instance's animator and stick, so setting it
    /// needs an enabled joystick; setting the same value again does nothing.
    /// </summary>
    static public bool TutorialMode
    {
        get
        {
            return tutorialMode;
        }
        set
        {
            if(tutorialMode == value)
            {
                return;
            }
            tutorialMode = value;
            inst.JoyAnimator.SetBool("TutorialMode", tutorialMode);
            // Turning tutorial mode on shows the stick; turning it off leaves its visibility as it
            // is.
            if(tutorialMode == true)
            {
                inst.Stick.gameObject.SetActive(true);
            }
        }
    }
    void OnEnable() {
        // The most recently enabled joystick becomes the one reached through Inst and
        // TutorialMode.
        inst = this;
       
        CanvasScaler = GetComponentInParent<CanvasScaler>();

        CreateVirtualAxes();
        stickOffset = Vector3.zero;
    }
    /// <summary>
    /// Touch-down point relative to the joystick rect, in canvas reference units; OnDrag subtracts
    /// it so the value is measured from where the touch began.
    /// </summary>
    Vector2 _dragStartPosition;
    [System.Serializable]
    public class EventDataJoystick : UnityEngine.Events.UnityEvent<Vector2> { }
    void Start()
    {
        _rectTransform = GetComponentInChildren<RectTransform>();
        JoyAnimator.SetBool("IsActiveJoy", false);
    }
    static private MobileJoystick inst;
    public static MobileJoystick Inst { get { return inst; } }
    public EventDataJoystick onDragJoystick;

    private void UpdateVirtualAxes(Vector2 value)
    {
        if (_useX) {
            _horizontalVirtualAxis.Update(value.x);
        }
        if (_useY) {
            _verticalVirtualAxis.Update(value.y);
        }
        onDragJoystick.Invoke(value);
    }

    private void CreateVirtualAxes()
    {
		// Any axis already registered under these names is unregistered first, so the new axes can
		// be registered under them.
		if (CrossPlatformInputManager.AxisExists (HorizontalAxisName))
			CrossPlatformInputManager.UnRegisterVirtualAxis (HorizontalAxisName);
		if (CrossPlatformInputManager.AxisExists (VerticalAxisName))
			CrossPlatformInputManager.UnRegisterVirtualAxis (VerticalAxisName);
        
        _useX = (AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyHorizontal);
        _useY = (AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyVertical);

        if (_useX) {
            _horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(HorizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_horizontalVirtualAxis);
        }
        if (_useY) {
            _verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(VerticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_verticalVirtualAxis);
        }
    }
    public CanvasScaler CanvasScaler;
    public void OnDrag(PointerEventData data) {
        // Screen-to-canvas scale taken from width only, e.g. a 2160-pixel-wide screen with a 1080
        // reference width gives 2.
        float layoutDifferent = (float)(Screen.width  / CanvasScaler.referenceResolution.x);

        stickOffset = data.position - new Vector2(_rectTransform.position.x , _rectTransform.position.y);
        stickOffset /= layoutDifferent;

        stickOffset -= _dragStartPosition;
        // Normalised so that half the rect width times the multiplier is full deflection. With
        // scale 2, a pointer 200 px right of the rect, a start of (20,0) and a 200-wide rect,
        // (200/2 − 20)/100 gives 0.8. A pointer 300 px right gives 1.3, which is kept unclamped
        // and normalised to 1 below.
        stickOffset /= (_rectTransform.rect.width/2) * MovementRangeMultiplier;

        CurrentJoystickPositionUnclamped = stickOffset;

        if(stickOffset.magnitude > 1f)
        {
            stickOffset.Normalize();
        }
        CurrentJoystickPosition = stickOffset;
       
        // Update the virtual axes CurrentJoystickPosition
        UpdateVirtualAxes(CurrentJoystickPosition);


        // Converts the clamped value back to local units for LateUpdate, so the stick stops at the
        // edge of its range; in the example above, 1 becomes 100.
        stickOffset *= (_rectTransform.rect.width/2)* MovementRangeMultiplier;
        JoyAnimator.SetBool("IsActiveJoy", true);
    }
    private void LateUpdate()
    {
        // In tutorial mode the stick is not moved by drag input.
        if(tutorialMode == true)
        {
            return;
        }
        Stick.localPosition = stickOffset;
    }
    public void OnPointerUp(PointerEventData data) {
        // Go back to zero when the mouse comes up
        stickOffset = Vector3.zero;

        // The axes and the drag event receive zero, but CurrentJoystickPosition keeps its last
        // drag value.
        UpdateVirtualAxes(Vector3.zero);
        JoyAnimator.SetBool("IsActiveJoy", false);
    }
    public void OnPointerDown(PointerEventData data) {
        float layoutDifferent = (float)(Screen.width  / CanvasScaler.referenceResolution.x);
        Vector2 data_pos = data.position - new Vector2(_rectTransform.position.x , _rectTransform.position.y);
        data_pos /= layoutDifferent;
        _dragStartPosition = data_pos;
        Stick.gameObject.SetActive(true);
    }
    void OnDisable() {
        // Clean up the virtual axes
        if (_useX) {
            // Removes this joystick's axes from the input manager, using the flags fixed when the
            // axes were created.
            _horizontalVirtualAxis.Remove();
        }
        if (_useY) {
            _verticalVirtualAxis.Remove();
        }
    }
}
