using UnityEngine;
using DG.Tweening;

/// <summary>
/// The hero: hits the enemies in reach on the side it faces, dashes on a double tap, takes the
/// enemies' hits and counts the combo.
/// </summary>
public class PlayerController : MonoBehaviour {
	public float distanceAttack;
	public float distanceDash;
	public int HealthPlayer;
	public tk2dTextMesh textCombo;
	bool isRight = true;
	bool isAttacking;
	int countCombo;

	/// <summary>
	/// Called on every frame the attack button is held, so a hit starts only once the last one
	/// has ended, 0.4 s later.
	/// </summary>
	public void OnclickAttack(){
		if(!isAttacking){
			isAttacking = true;
			int damage = DataController.InfoBaseATKHr[GameManager.idplayer]+GameManager.IncreaseSpecial[1]+ DataController.IncreaseATKHr[GameManager.idplayer] * (GameManager.levelPlayer[GameManager.idplayer]-1);
			foreach(GameObject enemy in GameManager.AllEnemy){
				float dis = enemy.transform.position.x - transform.position.x;
				// A dead enemy's collider is off, so its corpse takes no more hits.
				if(enemy.GetComponent<BoxCollider2D>().enabled && Mathf.Abs(dis) <= distanceAttack && (dis >= 0) == isRight){
					enemy.GetComponent<EnemyController>().getHitPlayer(damage, 1);
				}
			}
			Invoke("EndAttack", 0.4f);
		}
	}

	void EndAttack(){
		isAttacking = false;
	}

	public void doubleRight(){
		isRight = true;
		transform.DOMoveX (transform.position.x+distanceDash, 0.2f).SetEase (Ease.Linear);
	}

	public void doubleLeft(){
		isRight = false;
		transform.DOMoveX (transform.position.x-distanceDash, 0.2f).SetEase (Ease.Linear);
	}

	public void getHit_Enemy(int damage){
		HealthPlayer -= damage;
		if(HealthPlayer <= 0){
			HealthPlayer = 0;
			GameManager.isWinLose = true;
		}
	}

	/// <summary>
	/// Pushes the hero 1 unit away from the enemy that strikes it, over 0.5 s.
	/// </summary>
	public void PushPlayer(bool isRight){
		if(isRight){
			transform.DOMoveX (transform.position.x+1f, 0.5f).SetEase (Ease.Linear);
		}else{
			transform.DOMoveX (transform.position.x-1f, 0.5f).SetEase (Ease.Linear);
		}
	}

	/// <summary>
	/// Counts a hit that landed; the combo starts over after 1.5 s without one.
	/// </summary>
	public void InstanceCombo(){
		countCombo++;
		textCombo.text = countCombo.ToString();
		textCombo.Commit();
		CancelInvoke("ResetCombo");
		Invoke("ResetCombo", 1.5f);
	}

	void ResetCombo(){
		countCombo = 0;
		textCombo.text = "";
		textCombo.Commit();
	}
}
