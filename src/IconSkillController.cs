/*
 * Shows one skill icon for the current hero and runs its cooldown overlay. UseSkill fills the
 * overlay, then the coroutine shrinks it in 100 steps while counting down the seconds, with the
 * collider disabled until it finishes.
 */
using UnityEngine;
using System.Collections;

public class IconSkillController : MonoBehaviour {
	public tk2dClippedSprite clipSkill;
	public tk2dTextMesh textmeshNumber;
	public int idSkill;

	void Start(){
		GetComponent<tk2dSprite>().SetSprite(GameManager.nameSpriteSkill[GameManager.idplayer][idSkill]);
	}

	public void UseSkill(){
		textmeshNumber.text = DataController.timeCoolDown[GameManager.idplayer][idSkill].ToString();
		textmeshNumber.Commit();
		clipSkill.ClipRect = new Rect (0, 0, 1, 1);	
		StartCoroutine (CooldownBox (DataController.timeCoolDown[GameManager.idplayer][idSkill]));
	}
	
	/// <summary>
	/// Each step lasts a hundredth of the cooldown, e.g. 0.05 seconds for a 5-second skill; the
	/// overlay slides from y 0 to -1.
	/// </summary>
	IEnumerator CooldownBox(float _time){
		float t = 0;
		float timeLeft = _time;
		GetComponent<BoxCollider> ().enabled = false;
		clipSkill.gameObject.SetActive(true);
		while (t<_time){
			yield return new WaitForSeconds(_time / 100);
			t += _time / 100;
			timeLeft -= _time / 100;
			clipSkill.ClipRect = new Rect (0, -t/_time, 1, 1);
			// Remaining time shown to one decimal.
			textmeshNumber.text = System.Math.Round(timeLeft, 1).ToString();
			textmeshNumber.Commit();
		}
		clipSkill.gameObject.SetActive (false);
		GetComponent<BoxCollider> ().enabled = true;
	}
}
