/*
 * Turns pointer drags on a stationary pad into an input vector of length at most one, measured
 * from the pad's screen point taken once at start; pointer up zeroes it and recentres the handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
    [Header ("Fixed Joystick")]
    Vector2 joystickPosition = Vector2.zero;
    Camera cam = new Camera ();
    bool draging = false;
    
    void Start()
    {
        joystickPosition = RectTransformUtility.WorldToScreenPoint (cam, background.position);
    }
    
    public override void OnDrag (PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickPosition;
        // With a half-width of 100, an offset of 50 gives magnitude 0.5, and anything past 100 is
        // clamped to a unit vector.
        inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown (PointerEventData eventData)
    {
        OnDrag (eventData);
        draging = true;
    }
    
    public override void OnPointerUp (PointerEventData eventData)
    {
        inputVector = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
        draging = false;
    }

    public bool isDraging(){
        return draging;
    }
}
