/*
 * A shock wave that grows by 0.2 on every axis about every 0.01 seconds until its x scale reaches
 * MaxScale, lingers 0.2 seconds and then destroys itself, exploding enemies and destroying alien
 * ships it touches along the way.
 */
using UnityEngine;
using System.Collections;

public class WaveSuperAttack : MonoBehaviour {

    public float MaxScale = 1.2f;

    void Start () {
        StartCoroutine (Scale ());
    }

    IEnumerator Scale(){
        while (transform.localScale.x < MaxScale) {
            float sum = 0.2f;
            transform.localScale += new Vector3 (sum, sum, sum);

            yield return new WaitForSeconds (0.01f);
        }

        yield return new WaitForSeconds (0.2f);
        Destroy (this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other){
        if (other.transform.CompareTag ("Enemy")) {
            other.transform.GetComponent<EnemyController>().Explode();
        }
        if (other.transform.CompareTag ("AlienShip")) {
            other.transform.GetComponent<AlienShipController>().DestroyThisShip();
        }
    }
}
