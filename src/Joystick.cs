/*
 * Base for the on-screen joysticks: it holds the pad and handle transforms and the shared input
 * vector that Horizontal and Vertical read, and leaves the pointer handlers empty for subclasses
 * to override.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [Header ("Components")]
    public RectTransform background;
    public RectTransform handle;
    
    [Header ("Options")]
    [Range (0f, 2f)] public float handleLimit = 1f;
    
    [HideInInspector] public Vector2 inputVector = Vector2.zero;
    public float Horizontal { get { return inputVector.x; } }
    public float Vertical { get { return inputVector.y; } }

    public virtual void OnDrag (PointerEventData eventData){}
    public virtual void OnPointerDown (PointerEventData eventData){}
    public virtual void OnPointerUp (PointerEventData eventData){}
}
