/*
 * Moves the object each frame from the joystick's axes; the direction is normalised, so any
 * non-zero deflection moves it at moveSpeed units per second.
 */
using UnityEngine;

public class PlayerExample : MonoBehaviour
{
    public float moveSpeed;
    public Joystick joystick;
   
    void Update () 
    {
        Vector3 moveVector = (transform.right * joystick.Horizontal + transform.forward * joystick.Vertical).normalized;
        transform.Translate (moveVector * moveSpeed * Time.deltaTime);
    }
}
