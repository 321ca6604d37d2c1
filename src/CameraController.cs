using UnityEngine;

public class CameraController : MonoBehaviour
{
    private GameObject player; // The player
    public Vector2 MinCameraPostion; // The minimum position of camera
    public Vector2 MaxCameraPostion; // The maximum position of camera
    private Vector2 velocity; // Velocity
    private float smoothTime = 0.5f; // The smooth time


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player"); // Get the player
    }

    private void FixedUpdate()
    {
        // Find the player if not found
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        // Follow the player
        if (player != null)
        {
            // Slow-down the actions
            float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x, ref velocity.x, smoothTime);
            float posY = Mathf.SmoothDamp(transform.position.y, player.transform.position.y, ref velocity.y, smoothTime);


            // Clamping keeps the camera inside the bounds set by MinCameraPostion and
            // MaxCameraPostion even when the player goes past them.
            transform.position = new Vector3(Mathf.Clamp(posX, MinCameraPostion.x, MaxCameraPostion.x), Mathf.Clamp(posY, MinCameraPostion.y, MaxCameraPostion.y), transform.position.z);
        }
    }
}
