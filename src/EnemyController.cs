/*
 * Runs one enemy in a side-scrolling fight. Its health and damage come from per-type tables,
 * scaled by stage and difficulty. Each frame it chases the player or keeps its distance, and it
 * plays Spine attack animations on a two-second cooldown. Damage lands only when an attack
 * animation fires its "PZ" event, which ActiveSkill routes by enemy type to a melee check or a
 * bullet. AnimationComplete clears the attack, hurt and move flags and rolls the next attack.
 * Player hits come in through getHitPlayer, which applies crits, stagger or knockdown; on death it
 * fades the enemy out, drops coins and raises EnemyKilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;

public class EnemyController : MonoBehaviour {

	GameObject player;
	GameObject _UIGamePlay;
	GameObject _target;
	public GameObject bullet;
	public GameObject barHP;
	float distance;
	public float speed;
	float crrSpeed;
	public float distanceAttack;
	public float distanceAttackNone;
	public float HealthMaxEnemy;
	/// <summary>
	/// Starting health, kept so the health bar can be scaled while HealthMaxEnemy counts down as
	/// current health.
	/// </summary>
	float currentHealthMax;
	/// <summary>
	/// Seconds since the last attack animation finished; an attack starts only once this passes 2.
	/// </summary>
	float currentTime = 0;
	public int AItype;
	public int typeOfEnemy;
	public int damageEnemy;
	int countFall = 0;
	int countAtk = 0;
	int typeMove;
	/// <summary>
	/// Attack roll set in AnimationComplete; it starts at 0, so the first attack always comes from
	/// the lowest branch.
	/// </summary>
	int randomAtk;

	/// <summary>
	/// Per-type stat tables indexed by typeOfEnemy, 27 entries each (types 0–26); SetDataEnemy adds
	/// the Increase value once per stage to the base.
	/// </summary>
	private float[] hpBaseAllEnemy =   {   225.8f,	225.8f,	190.48f,	239.66f,	230.31f,	289.44f,	238.71f,	471.92f,	471.92f,	389.35f,	690.2f,	481.36f,	1033.87f,	477.08f,	1179.8f,	1109.86f,	897.56f,	1492.88f,	2191.54f,	2731.34f,	2637.05f,	1952.18f,	2241.75f,	2514.79f,	2982.8f,	2465.8f,	3015.39f		}; 
	private float[] IncreaseHp =  {	   295.85f,	295.85f,	249.58f,	314.01f,	301.76f,	379.23f,	312.76f,	618.33f,	618.33f,	510.14f,	904.34f,	630.7f,	1354.62f,	625.08f,	1545.83f,	1454.19f,	1176.02f,	1956.04f,	2689.38f,	3351.81f,	3236.1f,	2395.65f,	2751.00f,	2057.37f,	3050.33f,	3025.95f,	3700.38f		};
	private float[] AtkBaseAllEnemy = {    38.68f,	 45.25f,	46.47f,	 24.18f,	54.82f,	 25.17f,	49.43f,  60.73f,	71.66f,	 77.10f,	46.60f,	 86.06f,	46.27f, 	72.36f,	 87.05f,	57.08f,	 58.86f,	 82.83f,50.68f, 65.47f, 54.82f, 62.53f, 41.00f, 44.21f, 48.06f, 65.80f, 59.49f		};
	private float[] IncreaseAtk = {	   34.32f,	 40.14f,	41.22f,	 21.45f,	48.63f,	 22.33f,	43.85f,  53.88f,	63.58f,	 68.40f,	41.35f,	 76.36f,	41.05f,	 64.20f,	77.23f,	50.65f,	 52.22f,	 73.48f,46.97f, 60.68f, 50.81f, 57.95f, 38.00f, 40.97f, 44.55f, 60.99f, 55.14f		};

	int crrStage;

	int coinDrop;
	int expDie;

	bool isattack;
	bool ishurt;
	bool isdeath;
	bool isSkill;
	/// <summary>
	/// isAttacking marks a whole attack cycle; isAtking only stops range-switching types from
	/// picking a second animation within one cycle.
	/// </summary>
	bool isAttacking;
	bool isAtking;
	bool isFall;
	/// <summary>
	/// While set, getHitPlayer applies no damage.
	/// </summary>
	bool isShield;
	bool isRun;
	bool isRight;
	bool isMove;

	int percentCrit;

	public SkeletonAnimation skeletonAnimationHead;
	public Rigidbody2D rigi;
	/// <summary>
	/// False only while the Fall animation plays, which blocks both chasing and attacking.
	/// </summary>
	bool isComplete = true;

	public tk2dClippedSprite ClipHealthEnemy;
	Vector3 posPlayer;

	public float speedA;

	public event System.EventHandler EnemyKilled;
	/// <summary>
	/// Looks up the player and UI by tag on every enable and clears the death flag.
	/// </summary>
	void OnEnable(){
		player = GameObject.FindGameObjectWithTag ("Player");
		_UIGamePlay = GameObject.FindGameObjectWithTag ("UIGamePlay");
		isdeath = false;
	}

	void Start () {
		// These Spine callbacks drive the flag resets and the damage timing.
		skeletonAnimationHead.state.Complete += AnimationComplete;
		skeletonAnimationHead.state.Event += ActiveSkill;
		GameManager.AllEnemy.Add (this.gameObject);
		crrStage = GameManager.stage;
		InstanceEffShow ();
		SetDataEnemy ();
		// Random.Range with ints excludes the maximum, so the flee direction starts as 0 or 1.
		typeMove = Random.Range (0, 2);
		coinDrop = DataController.goldsDrop[crrStage];
		expDie = DataController.ExpDie [crrStage];
		if (GameManager.isHard) {
			// Hard mode gives half again as many coins with integer rounding, e.g. 5 becomes 7.
			coinDrop = (3 * coinDrop) / 2;
		}
	}

	/// <summary>
	/// Spawns the EffShow effect as a child 0.8 units up and shields the enemy for 0.05 seconds so
	/// it takes no damage while appearing.
	/// </summary>
	void InstanceEffShow(){
		StartCoroutine (afterInstance ());
		GameObject effShow = Instantiate( Resources.Load("EffShow")) as GameObject;
		effShow.transform.parent = transform;
		effShow.transform.localPosition = new Vector3( 0, 0.8f, 0);
	}

	IEnumerator afterInstance(){
		isShield = true;
		yield return new WaitForSeconds (0.05f);
		isShield = false;
	}

	/// <summary>
	/// Worked example, type 0 at stage 10 on normal: HP = (225.8 + 295.85×10×4/5)×1 = 2592.6,
	/// stored as 2592, and damage = (38.68 + 34.32×10)×1×0.8 = 305.5, stored as 305. Hard mode
	/// multiplies HP by 1.5 and damage by 2.
	/// </summary>
	private void SetDataEnemy(){
		int hard = 1;
		float hardHP = 1;
		if (!GameManager.isHard) {
			hard = 1; hardHP = 1;
		} else {
			hard = 2; hardHP = 1.5f; 
		}
		// Below stage 20 both stats get a 4/5 factor; from stage 20 the full per-stage growth
		// applies.
		if (crrStage < 20) {
			HealthMaxEnemy = (int)((this.hpBaseAllEnemy [typeOfEnemy] + this.IncreaseHp [typeOfEnemy] * crrStage * 4 / 5)* hardHP);

			damageEnemy = (int)((this.AtkBaseAllEnemy [typeOfEnemy] + this.IncreaseAtk [typeOfEnemy] * this.crrStage)*hard*4f/5f);
		} else {
			HealthMaxEnemy = (int)((this.hpBaseAllEnemy [typeOfEnemy] + this.IncreaseHp [typeOfEnemy] * crrStage) * hardHP);
			
			damageEnemy = (int)((this.AtkBaseAllEnemy [typeOfEnemy] + this.IncreaseAtk [typeOfEnemy] * this.crrStage)*hard);
		}
		// A tenth of the current hero's attack at its level, used per counted hit when an ultimate
		// resolves.
		damageUltimate = (DataController.InfoBaseATKHr[GameManager.idplayer]+GameManager.IncreaseSpecial[1]+ DataController.IncreaseATKHr[GameManager.idplayer] * (GameManager.levelPlayer[GameManager.idplayer]-1))/10;
		// Crit chance as a whole percent, read against Random.Range(0,100) in getHitPlayer.
		percentCrit = DataController.InfoCritHr [GameManager.idplayer]+ GameManager.IncreaseSpecial [3];
		// One shared random offset moves both range thresholds together, and speed gets up to 0.3
		// extra, so enemies of one type don't move in lockstep.
		float offset = Random.Range (-0.05f, 0.15f);
		distanceAttack += offset;
		distanceAttackNone += offset;
		speed += Random.Range (0f, 0.3f);
		crrSpeed = speed;
		currentHealthMax = HealthMaxEnemy;
	}

	void Update () {
		// Derives z from x so overlapping characters draw in order of horizontal position; e.g. x
		// = 5 gives z = -0.05.
		this.transform.position = new Vector3( this.transform.position.x,  this.transform.position.y, -this.transform.position.x / 100f);
		// Before a target is set, FindPlayer keeps distance updated from the tagged player.
		if (_target == null) {
			FindPlayer ();
		} else {
			distance = Mathf.Abs (this.transform.position.x - _target.transform.position.x);
		}
		if (!isdeath && !GameManager.isWinLose) {
			// While the game is stopped, the attack timer freezes and the enemy stands still.
			if (!GameManager.isStop) {
				currentTime += Time.deltaTime;
				EnemyNormal ();
			} else {
				SetAnim ("Stand", true);
				rigi.velocity = Vector2.zero;
			}
		} else if (GameManager.isWinLose) {
			SetAnim ("Stand", true);
			rigi.velocity = Vector2.zero;
		}
	}

	void EnemyNormal(){
		// Chases only when no attack, hurt, fall, flee or unfinished animation is in progress;
		// facing follows the direction of travel.
		if (_target != null && !isattack && !ishurt && isComplete &&!isAttacking && !isFall && !isRun) {
			if (transform.position.x < _target.transform.position.x) {
				rigi.velocity = Vector2.right * speed;
				skeletonAnimationHead.skeleton.flipX = false;
				SetAnim ("Run", true);
			} else {
				rigi.velocity = -Vector2.right * speed;
				skeletonAnimationHead.skeleton.flipX = true;
				SetAnim ("Run", true);
			}
		}

		// AItype 0 closes in and fights; AItype 1 keeps its distance.
		if (AItype==0) {
			if (distance < distanceAttack && _target != null && !ishurt && isComplete && !isFall) {
				isattack = true;
				rigi.velocity = Vector2.zero;
				// Facing is fixed once an attack cycle begins, so bullets and facing checks use
				// the direction the attack started in.
				if(!isAttacking){
					FlipEnemy();
				}
				if (currentTime > 2f) {
					isAttacking = true;
					// The roll picks the animation: 0–3 ATK1, 4–7 ATK2, 8 or more ATK3. Types
					// whose roll in AnimationComplete only reaches 3 therefore always use ATK1.
					if (randomAtk<4) {
						if(typeOfEnemy == 16 || typeOfEnemy == 25){
							// For these types the roll decides only whether the attack is ranged
							// or not; a target within 2 units always gets ATK2.
							if(distance<distanceAttack && distance> 2f && !isAtking){
								SetAnim ("ATK1", false);
								isAtking = true;
							}else if(distance<=2f && !isAtking){
								SetAnim ("ATK2", false);
								isAtking = true;
							}
						}else if(typeOfEnemy == 14 || typeOfEnemy == 22){
							if(distance<distanceAttack && distance> 1.8f && !isAtking){
								SetAnim ("ATK1", false);
								isAtking = true;
							}else if(distance<=1.8f && !isAtking){
								SetAnim ("ATK2", false);
								isAtking = true;
							}
						}else{
							SetAnim ("ATK1", false);
						}
					} else if(randomAtk < 8){
						if(typeOfEnemy == 16 || typeOfEnemy == 25){
							if(distance<distanceAttack && distance> 2f && !isAtking){
								SetAnim ("ATK3", false);
								isAtking = true;
							}else if(distance<=2f && !isAtking){
								SetAnim ("ATK2", false);
								isAtking = true;
							}
						}else{
							// These types dash to the player's position during ATK2.
							if(typeOfEnemy == 10 || typeOfEnemy == 11 || typeOfEnemy == 17 || typeOfEnemy == 20 || typeOfEnemy == 26){
								MoveEnemy();
							}
							SetAnim ("ATK2", false);
						}
					} else {
						// Types 13 and 21 lunge forward and type 19 dashes to the player during
						// ATK3.
						if(typeOfEnemy == 13 || typeOfEnemy == 21){
							AddForce();
						}else if(typeOfEnemy == 19){
							MoveEnemy();
						}
						SetAnim ("ATK3", false);
					}
				} else if(currentTime < 2f) {
					SetAnim ("Stand", true);
				}
			}
		}else if(AItype == 1){
			// AItype 1 attacks only from a band between a random 2.2–2.6 and distanceAttack. The
			// lower bound is re-rolled every frame.
			if(distance < distanceAttack && distance > Random.Range(2.2f, 2.6f) && _target != null && !ishurt && isComplete&& !isFall && !isRun){
				
				isattack = true;
				rigi.velocity = Vector2.zero;
				if(!isAttacking){
					FlipEnemy();
				}
				if (currentTime > 2f) {
					isAttacking = true;
					SetAnim ("ATK1", false);
				} else if(currentTime < 2f) {
					SetAnim ("Stand", true);
				}
			}else if(distance < 3.5f && _target != null && !ishurt && isComplete&& !isFall && !isAttacking){
				isRun = true;
				if(transform.position.x > 20f){
					typeMove = 0;
				}
				if(transform.position.x<-8f){
					typeMove = 1;
				}
				if(typeMove == 0){
					rigi.velocity = -Vector2.right * speedA;
					skeletonAnimationHead.skeleton.flipX = true;
					SetAnim ("Run", true);
				} else {
					rigi.velocity = Vector2.right * speedA;
					skeletonAnimationHead.skeleton.flipX = false;
					SetAnim ("Run", true);
				}
			}else if(distance>3.5f && _target != null){
				isRun = false;
			}
			
		}
		// Once the target is beyond distanceAttackNone and no attack is running, the attack state
		// clears and chasing resumes.
		if (distance > distanceAttackNone && _target != null && !isAttacking) {
			isattack = false;
			isAttacking = false;
		}
	}

	void SetAnim(string nameAnim, bool loop){
		// Skips the call when the animation is already playing, so calling this every frame
		// doesn't restart a looping Run or Stand.
		if(skeletonAnimationHead.AnimationName != nameAnim){
			skeletonAnimationHead.state.SetAnimation (0, nameAnim, loop);
		}
	}

	void FindPlayer(){
		player = GameObject.FindGameObjectWithTag ("Player");
		distance = Mathf.Abs(this.transform.position.x - player.transform.position.x);
		// The player becomes the target only once within 40 units.
		if (distance<40f) {
			_target = player;
		}
	}
	void AnimationComplete(Spine.AnimationState state, int trackIndex, int count){
		// Compares the state's string form against animation names; Stand and Run completions are
		// ignored.
		if(state.ToString() != "Stand" && state.ToString() != "Run"){
			if(state.ToString() == "ATK1" || state.ToString() == "ATK2" || state.ToString() == "ATK3"){
				currentTime = 0;

				// Roll range per type: 0–7 allows ATK1 and ATK2, 0–11 adds ATK3, and 0–3 allows
				// only ATK1.
				if(typeOfEnemy == 11 || typeOfEnemy == 16 || typeOfEnemy == 25){
					randomAtk = Random.Range( 0, 8);
				}else if(typeOfEnemy == 10 || typeOfEnemy == 13 || typeOfEnemy == 17 || typeOfEnemy == 19 || typeOfEnemy == 20 || typeOfEnemy == 21 || typeOfEnemy == 24 || typeOfEnemy == 26){
					randomAtk = Random.Range( 0, 12);
				} else {
					randomAtk = Random.Range( 0, 4);
				}
			}

			// GetUp ends a knockdown and lifts the shield; Fall chains into GetUp; Fall2, the
			// death animation, stops movement and starts the fade-out.
			if(state.ToString() == "GetUp"){
				isFall = false;
				isShield = false;
			}
			if(state.ToString() == "Fall"){
				SetAnim ("GetUp", false);
			}
			if(state.ToString() == "Fall2"){
				rigi.velocity = Vector2.zero;
				changecolor();
			}

			// Resetting every action flag here is what lets EnemyNormal pick the next chase or
			// attack.
			countAtk = 0;
			isMove = false;
			isSkill = false;
			ishurt = false;
			isAttacking = false;
			isAtking = false;
			isattack = false;
			isComplete = true;

			// Keeps vertical velocity but stops horizontal drift unless the enemy is dead.
			if (!isdeath){
				rigi.velocity = new Vector2(0f, rigi.velocity.y);
			}
		}
	}
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e){
		// "PZ" is the animation event where an attack lands; each type maps to a melee check, a
		// bullet or both.
		if(e.ToString() == "PZ"){
			switch(typeOfEnemy){
			case 0:
				attackPlayer(distanceAttack);
			break;
			case 1:
				attackPlayer(distanceAttack);
			break;
			case 2:
				// Arguments are the muzzle offset when facing right, the launch force and the
				// bullet flip type.
				ShowBullet (new Vector3(1.5f, 0.9f, 0),400f, 0);
			break;
			case 3:
				attackPlayer(distanceAttack);
			break;
			case 4:
				attackPlayer(distanceAttack);
			break;
			case 5:
				ShowBullet (new Vector3(1.3f, 1.0f, 0),400f, 1);
			break;
			case 6:
				ShowBullet (new Vector3(0.5f, 1.15f, 0),400f, 1);
			break;
			case 7:
				attackPlayer(distanceAttack);
			break;
			case 8:
				attackPlayer(distanceAttack);
			break;
			case 9:
				ShowBullet (new Vector3(1.8f, 1.5f, 0),400f, 0);
			break;
			case 10:
				attackPlayer(distanceAttack);
				// Types 10 and 11 also shove the player during ATK2, in the direction held by
				// isRight.
				if(state.ToString() == "ATK2"){
					player.GetComponent<PlayerController>().PushPlayer(isRight);
				}
			break;
			case 11:
				attackPlayer(distanceAttack);
				if(state.ToString() == "ATK2"){
					player.GetComponent<PlayerController>().PushPlayer(isRight);
				}
			break;
			case 12 :
				attackPlayer(distanceAttack);
			break;
			case 13:
				// ATK3 for types 13 and 21 hits on either side.
				if(state.ToString() == "ATK3"){
					attackPlayer2direction();
				}else{
					attackPlayer(distanceAttack);
				}

			break;
			case 14:
				if(state.ToString() == "ATK1"){
					ShowBullet (new Vector3(1.3f, 1.0f, 0),400f, 1);
				}else{
					attackPlayer(1.8f);
				}
			break;
			case 15:
				ShowBullet (new Vector3(1.0f, 1.7f, 0),400f, 1);
			break;
			case 16:
				if(state.ToString() == "ATK2"){
					attackPlayer(2f);
				}else{
					ShowBullet (new Vector3(0.5f, 0.5f, 0),350f, 1);
				}
			break;
			case 17:
				if(state.ToString() == "ATK1"){
					// countAtk limits the lunge to once per animation until AnimationComplete
					// resets it.
					if(countAtk == 0){
						AddForce();
						countAtk++;
					}
					attackPlayer2direction();
				}else{
					// Passing the current distance leaves only the facing test to decide the hit.
					attackPlayer(distance);
				}
			break;
			case 18 :
				attackPlayer(distanceAttack);
			break;
			case 19:
				attackPlayer(distanceAttack);
				if(state.ToString() == "ATK3"){
					player.GetComponent<PlayerController>().PushPlayer(isRight);
				}
			break;
			case 20:
				attackPlayer(distanceAttack);
				if(state.ToString() == "ATK2"){
					player.GetComponent<PlayerController>().PushPlayer(isRight);
				}
			break;
			case 21:
				if(state.ToString() == "ATK3"){
					attackPlayer2direction();
				}else{
					attackPlayer(distanceAttack);
				}
			break;
			case 22:
				if(state.ToString() == "ATK1"){
					ShowBullet (new Vector3(1.3f, 1.0f, 0),400f, 1);
				}else{
					attackPlayer(1.8f);
				}
			break;
			case 23:
				ShowBullet (new Vector3(1.0f, 1.7f, 0),400f, 1);
			break;
			case 24:
				if(state.ToString() == "ATK3"){
					attackPlayer2direction();
				}else{
					attackPlayer(distanceAttack);
				}
			break;
			case 25:
				if(state.ToString() == "ATK2"){
					attackPlayer(2f);
				}else{
					ShowBullet (new Vector3(0.5f, 0.5f, 0),350f, 1);
				}
			break;
			case 26:
				if(state.ToString() == "ATK1"){
					countAtk = 0;
					if(countAtk == 0){
						AddForce();
						countAtk++;
					}
					attackPlayer2direction();
				}else{
					attackPlayer(distance);
				}
			break;
			}
		}
	}
	void MoveEnemy(){
		if(!isMove){
			isMove = true;
			// Tweens to the player's x at call time over 0.5 seconds; isMove allows one dash per
			// attack cycle.
			transform.DOMoveX (player.transform.position.x, 0.5f).SetEase (Ease.Linear);
		}
	}
	/// <summary>
	/// Lunges 4.5 units over 0.75 seconds in the facing direction, once per attack cycle.
	/// </summary>
	void AddForce(){
		if(!isMove){
			if(isRight){
				transform.DOMoveX (transform.position.x+4.5f, 0.75f).SetEase (Ease.Linear);
			}else{
				transform.DOMoveX (transform.position.x-4.5f, 0.75f).SetEase (Ease.Linear);
			}
			isMove = true;
		}
	}
	/// <summary>
	/// When facing left, the x offset and force are mirrored; type 0 bullets also flip vertically
	/// so they point the right way.
	/// </summary>
	void ShowBullet(Vector3 posA, float ForceBl, int type){
		GameObject bl;
		if(isRight){
			bl =  Instantiate( bullet,transform.position + new Vector3(posA.x, posA.y, posA.z), bullet.transform.rotation) as GameObject;
			bl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * ForceBl);
		}else{
			bl =  Instantiate( bullet,transform.position + new Vector3(-posA.x, posA.y, posA.z), bullet.transform.rotation) as GameObject;
			bl.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * ForceBl);
			if(type == 0){
				bl.transform.localScale = new Vector3(1, -1, 1);
			}
		}
		// Bullets carry the enemy's current damage, so later stat changes don't reach bullets
		// already fired.
		bl.GetComponent<BulletController>().damageBullet = damageEnemy;
	}

	/// <summary>
	/// Counts hits taken during an ultimate and shows a hit effect at a random spot and angle.
	/// </summary>
	public void GetHit(){
		countUltimate++;
		Instantiate (Resources.Load ("EffHit"),transform.position+new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.9f), 0),Quaternion.Euler(0, 0, Random.Range(0, 360)));

	}

	/// <summary>
	/// Example: damageUltimate 30 with 8 counted hits deals 240 about 0.2 seconds later.
	/// </summary>
	public void CompleteUltimate(){
		crrdamageUltimate = damageUltimate * countUltimate;
		StartCoroutine( EndUltimate() );
	}

	int countUltimate;
	int crrdamageUltimate;

	int damageUltimate;

	IEnumerator EndUltimate(){
		yield return new WaitForSeconds (0.2f);
		// Way 0 applies damage without a stagger or knockdown reaction.
		getHitPlayer (crrdamageUltimate, 0);
		countUltimate = 0;
	}

	void attackPlayer(float dis){
		// Hits only if the player is within dis and on the side the enemy faces.
		if(distance <= dis && (transform.position.x < player.transform.position.x && isRight || transform.position.x > player.transform.position.x && !isRight) ){
			player.GetComponent<PlayerController>().getHit_Enemy(damageEnemy);
			
		}
	}
	void attackPlayer2direction(){
		// Ignores facing and checks only range.
		if(distance <= distanceAttack){
			player.GetComponent<PlayerController>().getHit_Enemy(damageEnemy);			
		}
	}

	public GameObject blood;
	public GameObject bloodCrit;
	public GameObject Explode;

	void Showblood(int dmg, bool isCrit){
		// Damage is scaled by a random 0.8–1.0, then crits add half: 400 can become 320–400, and
		// as a crit 480–600.
		dmg = (int)(dmg * Random.Range (0.8f, 1f));
		if (isCrit) {
			dmg = dmg*3/2;
		}
		HealthMaxEnemy -= dmg;
		// Moves the bar's clip by the fraction of starting health lost; e.g. 500 of 2592 shifts it
		// by about 0.19.
		ClipHealthEnemy.ClipRect = new Rect(ClipHealthEnemy.ClipRect.x + dmg / currentHealthMax ,0, 1, 1);
		if(!isdeath){
			Instantiate (Explode, transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0.4f, 0.8f), 0), Quaternion.identity);

			if(!isCrit){
				GameObject bl = Instantiate (blood, transform.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(1.8f, 2.8f), 0), Quaternion.identity) as GameObject;
				bl.GetComponent<SystemBloodController>().blood = dmg;
			} else {
				GameObject bl = Instantiate (bloodCrit, transform.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(1.8f, 2.8f), 0), Quaternion.identity) as GameObject;
				bl.GetComponent<SystemBloodController>().blood = dmg;
			}
			// Every hit that lands on a living enemy adds to the player's combo.
			player.GetComponent<PlayerController>().InstanceCombo ();
		}

	}

	public void getHitPlayer(int damage, int way){
		// Shielded hits deal no damage, but the death and reaction checks below still run.
		if(!isShield){
			// Random.Range(0,100) gives 0–99, so percentCrit 20 is a 20% crit chance.
			if(Random.Range (0,100)<percentCrit){
				Showblood(damage, true);
			}else {
				Showblood(damage, false);
			}
		}
		// Death runs once: it disables collision and the health bar, plays Fall2, knocks the enemy
		// back, and queues the coin drop and the kill event.
		if(HealthMaxEnemy <= 0 && !isdeath){
			isdeath = true;
			rigi.velocity = Vector2.zero;
			GetComponent<BoxCollider2D>().enabled = false;
			barHP.SetActive(false);
			SetAnim("Fall2", false);
			AddForceWhenHit(180, 220);
			StartCoroutine(ShowCoinDrop());
			if (EnemyKilled != null) {
				EnemyKilled(this, System.EventArgs.Empty);
			}
		}
		if(!isdeath){
			// Way 1 staggers and way 2 knocks the enemy down; neither interrupts an attack in
			// progress or a fall.
			if(way == 1 && !ishurt && !isFall && !isAttacking){
				ishurt = true;
				SetAnim ("Hit", false);
				AddForceWhenHit(90, 120);
			}else if(way == 2 && !isFall && !isAttacking){
				SetAnim ("Fall", false);
				isFall = true;
				isComplete = false;
				AddForceWhenHit(140, 170);
			}
			
		}
	}

	/// <summary>
	/// Pushes away from the player with a random force; the integer maximum is excluded.
	/// </summary>
	void AddForceWhenHit(int min, int max){
		if(transform.position.x<player.transform.position.x){
			rigi.AddForce(-Vector2.right* Random.Range(min, max));
		} else {
			rigi.AddForce(Vector2.right* Random.Range(min, max));
		}
	}
	public GameObject coin;
	/// <summary>
	/// Spawns two coins 0.1 seconds apart, told which way to scatter by which side the player is
	/// on, then credits gold and experience.
	/// </summary>
	IEnumerator ShowCoinDrop(){
		int Right = 0;
		if(transform.position.x<player.transform.position.x){
			Right = 1;
		} else {
			Right = 0;
		}
		for(var i = 0 ; i < 2 ; i++){
			GameObject cc =  Instantiate(coin, transform.position+ new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f), 0),Quaternion.identity) as GameObject;
			cc.GetComponent<CoinDrop>().isRight = Right;
			yield return new WaitForSeconds(0.1f); 
		}
		GameManager.totalCoin += coinDrop;
		GameManager.ExpDie += expDie;
	}

	/// <summary>
	/// isRight, set here, decides the bullet direction and the melee facing check.
	/// </summary>
	void FlipEnemy(){
		if (transform.position.x < _target.transform.position.x) {
			isRight = true;
			skeletonAnimationHead.skeleton.flipX = false;
		} else {
			isRight = false;
			skeletonAnimationHead.skeleton.flipX = true;
		}
	}
	/// <summary>
	/// Nudges the player 1 unit away over 0.5 seconds if within attack range and within 0.5 units
	/// vertically.
	/// </summary>
	void PushPlayer(){
		if(distance < distanceAttack){
			if(Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.5f){
				if (transform.position.x < player.transform.position.x) {
					player.transform.DOMoveX(player.transform.position.x+1f, 0.5f).SetEase (Ease.Linear);
				} else {
					player.transform.DOMoveX(player.transform.position.x-1f, 0.5f).SetEase (Ease.Linear);
				}
			}
		}
	}
	/// <summary>
	/// Lowers alpha by 0.05 every 0.05 seconds, about a second from full alpha; once below zero it
	/// stops, removes itself from AllEnemy and destroys the enemy.
	/// </summary>
	void changecolor(){
		skeletonAnimationHead.skeleton.a -= 0.05f;
		Invoke("changecolor", 0.05f);
		if (skeletonAnimationHead.skeleton.a < 0) {
			CancelInvoke("changecolor");
			GameManager.AllEnemy.Remove(this.gameObject);
			Destroy(this.gameObject);
		}
	}
}
