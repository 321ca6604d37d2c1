/*
 * A shield pickup that starts blinking after ShieldTime and is removed BlinkingTime later; if the
 * player touches it first, the player gets a shield and the pickup is removed at once.
 */
using UnityEngine;

public class ShieldCollectorController : MonoBehaviour {

    public float ShieldTime = 5.5f;
    public float BlinkingTime = 1.5f;

    Animator anim;

	void Start () {
        anim = GetComponent<Animator> ();
        Invoke ("BlinkAnimation", ShieldTime);
    }

    public void BlinkAnimation(){
        anim.SetBool ("blinking", true);
        anim.SetBool ("scored", false);
        Invoke ("DestroyThis", BlinkingTime);
    }

    private void OnTriggerEnter2D(Collider2D other){
        if (other.transform.CompareTag ("Player")) {
            // Cancelling the pending invokes stops the blink timer from acting on a pickup that is
            // already being removed.
            CancelInvoke();
            
            var player = other.GetComponent<PlayerController> ();
            player.ActivateShield ();

            DestroyThis();
        }
    }
    
    private void DestroyThis(){
        Destroy (this.gameObject);
    }
}
