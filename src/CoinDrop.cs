using UnityEngine;
using DG.Tweening;

/// <summary>
/// A coin dropped by a dead enemy. isRight is 1 to spring right, 0 to spring left.
/// </summary>
public class CoinDrop : MonoBehaviour {
	public int isRight;

	void Start () {
		if(isRight == 1){
			transform.DOMoveX (transform.position.x+1f, 0.4f).SetEase (Ease.Linear);
		}else{
			transform.DOMoveX (transform.position.x-1f, 0.4f).SetEase (Ease.Linear);
		}
		Destroy(this.gameObject, 1f);
	}
}
