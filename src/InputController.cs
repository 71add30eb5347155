/*
 * Raycasts each touch into the scene and logs when a stationary or ended touch is over an object
 * tagged AttackBtn or MoveBtn within 100 units, or over nothing.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

	void Update () {
		if (Input.touchCount>0) {
			for(var i = 0; i<Input.touchCount; i++){
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
				if(Input.touches[i].phase == TouchPhase.Stationary){				
					if(Physics.Raycast(ray, out hit, 100f)){
						if(hit.collider.CompareTag("AttackBtn")){
							Debug.Log ("Began attack");
						}
						if(hit.collider.CompareTag("MoveBtn")){
							Debug.Log ("Began move");
						}
					} else {
						Debug.Log ("Began null");
					}
				}else if(Input.touches[i].phase == TouchPhase.Ended){
					if(Physics.Raycast(ray, out hit, 100f)){
						if(hit.collider.CompareTag("AttackBtn")){
							Debug.Log ("Ended attack");
						}
						if(hit.collider.CompareTag("MoveBtn")){
							Debug.Log ("Ended move");
						}
					} else {
						Debug.Log ("Ended null");
					}
				}
			}
		}
	}
}
