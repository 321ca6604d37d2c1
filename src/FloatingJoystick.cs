/*
 * A joystick whose pad stays hidden until pressed, then appears centred on the press point; drags
 * are measured from that point and clamped like the fixed pad, and release hides the pad and
 * zeroes the input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    Vector2 joystickCenter = Vector2.zero;
    
    void Start()
    {
        background.gameObject.SetActive (false);
    }
    
    public override void OnDrag (PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;
        inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown (PointerEventData eventData)
    {
        background.gameObject.SetActive (true);
        background.position = eventData.position;
        handle.anchoredPosition = Vector2.zero;
        // The centre must be set here, since every later drag measures its offset from it.
        joystickCenter = eventData.position;
    }
    
    public override void OnPointerUp (PointerEventData eventData)
    {
        background.gameObject.SetActive (false);
        inputVector = Vector2.zero;
    }
}
