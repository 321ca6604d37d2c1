/*
 * Drives the player ship. After a two-second respawn phase with a trigger collider and hidden
 * children, physics steering follows the joystick, a second touch aims and fires, and leaving the
 * screen mirrors the ship to the far side. When Hp reaches zero it spawns an explosion, costs a
 * life through the tagged game controller and destroys itself.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public float Hp = 1;
    public GameObject[] Guns;
    public float Offset = 90;
    public GameObject Explosion;
    public GameObject Shield;

    public GameObject Super;
    public float SuperReloadTime = 35;

    private float MoveSpeed = 5.7f;
    private Joystick joystick;
    private Rigidbody2D rigidBody;
    private Renderer[] renderers;
    private bool isWrapingX, isWrapingY;

    private GameObject _shield;

    void Start(){
        setChildsActive(false);
        GetComponent<PolygonCollider2D> ().isTrigger = true;
        
        GetComponent<Animator>().SetBool ("respawning", true);
        
        joystick = FindObjectOfType<Joystick> ();
        rigidBody = GetComponent<Rigidbody2D> ();
        renderers = GetComponentsInChildren<Renderer> ();

        // Until this runs the collider stays a trigger, so the respawning ship does not collide
        // physically.
        Invoke("EnablePhysics", 2);
    }

    private void EnablePhysics(){
        GetComponent<Animator>().SetBool ("respawning", false);
        GetComponent<PolygonCollider2D> ().isTrigger = false;
        setChildsActive (true);
    }

    void FixedUpdate() {
        // Steering is skipped while the game is paused (timeScale 0).
        if (Time.timeScale > 0) {
            // Velocity is the joystick vector times 5.7, so full deflection moves 5.7 units per
            // second.
            rigidBody.velocity = new Vector3 (joystick.Horizontal, joystick.Vertical) * MoveSpeed;
        }
    }

    private void Update(){
        ScreenWrap ();
        // Touches change once a frame, so aiming and shooting run here; both are skipped while paused.
        if (Time.timeScale > 0) {
            RotateAndShoot ();
        }
    }
    private void ScreenWrap(){
        // Wrapping waits until no renderer is visible, and the flags stop a second mirror while
        // the ship is still off screen after the first.
        bool isVisible = CheckRenderers();
        
        if (isVisible) {
            isWrapingX = false;
            isWrapingY = false;
            return;
        }
        
        if (isWrapingX || isWrapingY){
            return;
        }
        
        Vector3 newPosition = transform.position;
        Vector3 viewportPosition = Camera.main.WorldToViewportPoint (newPosition);
        
        if (viewportPosition.x > 1 || viewportPosition.x < 0) {
            // Negating the coordinate mirrors the ship through the world origin, for example x = 9
            // becomes x = -9.
            newPosition.x = -newPosition.x;
            isWrapingX = true;
        }
        
        if (viewportPosition.y > 1 || viewportPosition.y < 0){
            newPosition.y = -newPosition.y;
            isWrapingX = true;
        }
        
        transform.position = newPosition;
    }
    
    private bool CheckRenderers() {
        foreach (Renderer renderer in renderers) {
            if (renderer.isVisible) {
                return true;
            }
        }
        return false;
    }

    private void RotateAndShoot(){
        // MOBILE
        if (Input.touchCount > 0) {
            // While the fixed joystick is dragged, touch 0 is taken as the steering finger, so a
            // lone touch is ignored and the aiming finger is touch 1.
            bool isDraging = joystick.GetComponent<FixedJoystick>().isDraging ();
            
            if (isDraging && Input.touchCount == 1) {
                return;
            }

            var touch = isDraging ? Input.GetTouch (1) : Input.GetTouch (0); 
            
            switch (touch.phase){
                // Dragging only turns the ship; lifting the finger turns it once more and fires
                // every gun.
                case TouchPhase.Moved:
                    Rotate (touch.position);
                    break;
                case TouchPhase.Ended:
                    Rotate (touch.position);
                    shootGuns ();
                    break;
            }
            
        }
    }
    
    private void shootGuns(){
        foreach (var gun in Guns) {
            gun.GetComponent<SpawnProjectile>().Shoot();
        }
    }
    
    // ROTATE PLAYER
    private void Rotate(Vector3 point){
        Vector3 targetPosition = Camera.main.ScreenToWorldPoint (point);
        
        float angle = FindTheAngle (transform.position, targetPosition);
        
        transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle + Offset));
    }
    
    /// <summary>
    /// Atan2 of a minus b points from the target back to the ship: ship at the origin and target at
    /// (0,1) give dx = 0, dy = -1, so -90 degrees, and Offset 90 makes the rotation 0.
    /// </summary>
    private float FindTheAngle(Vector2 a, Vector2 b){
        var dx = a.x - b.x;
        var dy = a.y - b.y;
        var theta = Mathf.Atan2 (dy, dx);
        theta *= Mathf.Rad2Deg;
        
        return theta;
    }
    
    // DAMAGE AND DESTROYED
    public void PerformDamage(float Damage){
        // A destroyed ship takes no more damage, so it costs one life only.
        if (Hp <= 0) {
            return;
        }
        Hp -= Damage;
        
        if (Hp <= 0) {
            DestroyGameObject();   
        }
    }
    
    /// <summary>
    /// Toggles every direct child, hiding them during the respawn phase and showing them once
    /// physics is enabled.
    /// </summary>
    private void setChildsActive(bool active){
        if (transform.childCount > 0) {
            for (int i = 0; i < transform.childCount; i++){
                transform.GetChild(i).gameObject.SetActive(active);   
            }
        }
    }
    
    public void ActivateShield(){
        // The shield is parented to the ship so it follows it; DestroyGameObject removes only the
        // most recently created shield.
        _shield = Instantiate (Shield, transform.position, Quaternion.identity);
        _shield.transform.parent = transform;
    }
    
    private void DestroyGameObject(){
        if (_shield != null) {
            Destroy(_shield);   
        }
        
        Instantiate (Explosion, transform.position, Quaternion.identity);
        
        var eventsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventsController>();
        // Looks up the controller by the GameController tag at the moment of death and charges it
        // one life.
        eventsController.RemoveLive();
        
        Destroy(this.gameObject);
    }

    public void SuperAttack(){
        Instantiate (Super, transform.position, Quaternion.Euler (0, 0, transform.eulerAngles.z));
    }
}
