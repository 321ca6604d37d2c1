/*
 * A timed shield that tracks its parent's position each physics step, blinks after ShieldTime, is
 * destroyed BlinkingTime later, and meanwhile explodes enemies and destroys alien ships it
 * touches.
 */
using UnityEngine;
using System.Collections;

public class ShieldController : MonoBehaviour {

    public float ShieldTime = 5.5f;
    public float BlinkingTime = 1.5f;

    void Start () {
        StartCoroutine (lifeCicle ());
	}

    void FixedUpdate () {
        // Copying the parent's position each step keeps the shield centred on the ship.
        transform.position = transform.parent.position;
	}

    IEnumerator lifeCicle(){
        yield return new WaitForSeconds (ShieldTime);

        GetComponent<Animator> ().SetBool ("blinking", true);

        yield return new WaitForSeconds (BlinkingTime);

        Destroy (this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other){
        if (other.transform.CompareTag ("Enemy")) {
            other.GetComponent<EnemyController>().Explode();
        }
        if (other.transform.CompareTag ("AlienShip")) {
            other.GetComponent<AlienShipController>().DestroyThisShip();
        }
    }
}
