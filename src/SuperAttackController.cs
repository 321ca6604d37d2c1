/*
 * Hides its object for a charge period and schedules SuperAttackAvailable to show it again, so
 * ChargeSuperAttack(35) asks for it to reappear after 35 seconds.
 */
using UnityEngine;

public class SuperAttackController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.gameObject.SetActive (true);
	}

    public void ChargeSuperAttack(float interval){
        transform.gameObject.SetActive (false);
        Invoke ("SuperAttackAvailable", interval);
    }

    void SuperAttackAvailable(){
        transform.gameObject.SetActive (true);
    }
}
