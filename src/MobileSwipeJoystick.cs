using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns finger drags into per-frame movement fed to the cross platform input axes.
/// </summary>
public class MobileSwipeJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public enum AxisOption
    {
        // Options for which axes to use
        Both, // Use both
        OnlyHorizontal, // Only horizontal
        OnlyVertical // Only vertical
    }

    public MobileSwipeJoystick.AxisOption AxesToUse; // The options for the axes that the still will use
    public string HorizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
    public string VerticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input

    private bool _useX;
    private bool _useY;

    private CrossPlatformInputManager.VirtualAxis _horizontalVirtualAxis; // Reference to the joystick in the cross platform input
    private CrossPlatformInputManager.VirtualAxis _verticalVirtualAxis; // Reference to the joystick in the cross platform input

    public Vector3 Delta;
    [Serializable]
    public class EventDataJoystick : UnityEvent<Vector2>{}
    public EventDataJoystick OnDragJoystick;
    
    private RectTransform _rectTransform;
    private Vector2 _startPos;
    

    // Use this for initialization
    private void OnEnable()
    {
        CreateVirtualAxes();
    }

    private void Start()
    {
        _rectTransform = (RectTransform)transform;
    }

    private void UpdateVirtualAxes(Vector2 value)
    {
        // Delta holds only the latest drag of the frame, so several drag events between two
        // updates keep only the last one.
        Delta = value;

        OnDragJoystick.Invoke(Delta);
    }

    private void CreateVirtualAxes()
    {
        // set axes to use
        _useX = AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyHorizontal;
        _useY = AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyVertical;

        // create new axes based on axes to use
        if (_useX)
        {
            // An axis that already exists under this name is shared with other controls instead of
            // being registered a second time.
            if (CrossPlatformInputManager.AxisExists(HorizontalAxisName))
            {
                _horizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(HorizontalAxisName);
            }
            else
            {
                _horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(HorizontalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(_horizontalVirtualAxis);
            }
        }
        if (_useY)
        {
            if (CrossPlatformInputManager.AxisExists(VerticalAxisName))
            {
                _verticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(VerticalAxisName);
            }
            else
            {
                _verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(VerticalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(_verticalVirtualAxis);
            }
        }
    }


    public void OnDrag(PointerEventData data)
    {
        Vector2 value = data.delta;
        value.x /= Screen.width;
        // Both components divide by screen width, not height, so equal finger travel gives equal
        // values on either axis; a 108 px drag on a 1080 px wide screen gives 0.1.
        value.y /= Screen.width;
        UpdateVirtualAxes(value);
    }



    public void OnPointerUp(PointerEventData data)
    {
        // Lifting the finger clears Delta and raises the event with zero, so listeners see the
        // swipe end.
        UpdateVirtualAxes(Vector3.zero);
    }


    public void OnPointerDown(PointerEventData data)
    {
        _startPos = data.pressPosition;
    }

    // Update is called once per frame
    void Update()
    {

        // update the auxes
        if (_useX)
            _horizontalVirtualAxis.Update(Delta.x);

        if (_useY)
            _verticalVirtualAxis.Update(Delta.y);

        // The drag value is cleared after it is pushed to the axes, so an axis only moves on
        // frames that had a drag event and reads zero once the finger stops.
        Delta = Vector3.zero;

    }


    private void OnDisable()
    {
    }
}
