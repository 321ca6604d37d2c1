/*
 * A bullet pushed along its local up axis every physics step; it damages and marks any Enemy it
 * hits and destroys itself on impact, on leaving the camera view, or after five seconds.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {

    public float Damage = 1;
    public float Speed = 5;

    private Rigidbody2D projectileRB;

	// Use this for initialization
	void Start () {
        projectileRB = this.transform.GetComponent<Rigidbody2D> ();
        Invoke ("DestroyBullet", 5);
	}
	
	void FixedUpdate () {
        // Force is added each step rather than velocity set, so the bullet keeps speeding up
        // unless drag limits it.
        projectileRB.AddRelativeForce (Vector3.up * Speed);
    }

    private void OnCollisionEnter2D(Collision2D collision){
        if (collision.transform.CompareTag ("Enemy")) {
            var enemy = collision.transform.GetComponent<EnemyController> ();
            enemy.setAttacked(true);
            enemy.PerformDamage(Damage);

            DestroyBullet ();
        }
    }

    void OnBecameInvisible(){
        DestroyBullet ();
    }

    private void DestroyBullet(){
        Destroy (this.gameObject);
    }
}
