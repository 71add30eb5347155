// There is no Unity editor here, so this plays the engine's and the player's part for
// the battle scene, set up as the scene file would, with the scripts of src/ on the stand-ins.
// Arguments: hero (0 to 4), stage, and "hard"; with none, hero 0, stage 0, normal.
using System;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Holds the scene's objects so Main and the tests can touch the buttons and read the hero and
/// enemies; each call to Build replaces every handle.
/// </summary>
public static class BattleScene {
	public static PlayerController hero;
	public static CameraFollow cameraFollow;
	public static GameObject btnAttack;
	/// <summary>
	/// Index 0 sits at x = -7 and index 1 at x = -1, from 6 × i − 7; the tests expect a double tap
	/// on index 0 to dash the hero right and on index 1 to dash it left.
	/// </summary>
	public static GameObject[] btnMove = new GameObject[2];
	public static IconSkillController iconSkill;
	public static EnemyController melee, ranged;

	/// <summary>
	/// Sets GameManager as the menus would, then loads the battle scene.
	/// </summary>
	public static void Build(int idplayer, int stage, bool isHard){
		// The menu values go in before any component is added; the tests show enemy health, attack
		// and coins following stage and isHard, and the hero's damage following idplayer.
		GameManager.idplayer = idplayer;
		GameManager.stage = stage;
		GameManager.isHard = isHard;
		new GameObject("UIGamePlay").tag = "UIGamePlay";
		GameObject player = new GameObject("Hero");
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		hero = player.AddComponent<PlayerController>();
		// distanceAttack is the reach OnclickAttack checks on the facing side, and distanceDash
		// the distance doubleRight and doubleLeft cover in 0.2 s.
		hero.distanceAttack = 2.5f;
		hero.distanceDash = 2;
		hero.HealthPlayer = 1000;
		hero.textCombo = new GameObject("Combo").AddComponent<tk2dTextMesh>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cameraFollow = cam.AddComponent<CameraFollow>();
		cameraFollow.Player = player;
		cameraFollow.offset = new Vector3(1, 0, 0);
		// Touch uses an object's world x and y as the screen point EasyTouch casts its ray from,
		// so each button's place is also where it is pressed.
		btnAttack = Button("BtnAttack", "AttackBtn", 7);
		BtnAttackController attack = btnAttack.AddComponent<BtnAttackController>();
		attack.Player = hero;
		attack.iconAtk = btnAttack.AddComponent<tk2dSprite>();
		for(int i = 0; i < 2; i++){
			btnMove[i] = Button("BtnMove" + i, "MoveBtn", 6 * i - 7);
			BtnMoveController move = btnMove[i].AddComponent<BtnMoveController>();
			move.typeOfBtn = i;
			move.Player = player;
		}
		GameObject skill = Button("IconSkill", "Untagged", 4);
		skill.AddComponent<tk2dSprite>();
		iconSkill = skill.AddComponent<IconSkillController>();
		iconSkill.textmeshNumber = skill.AddComponent<tk2dTextMesh>();
		iconSkill.clipSkill = new GameObject("ClipSkill").AddComponent<tk2dClippedSprite>();
		iconSkill.clipSkill.transform.parent = skill.transform;
		iconSkill.clipSkill.gameObject.SetActive(false);
		new GameObject("EasyTouch").AddComponent<HedgehogTeam.EasyTouch.EasyTouch>();
		new GameObject("InputController").AddComponent<InputController>();
		GameObject reporter = new GameObject("Reporter");
		// Reporter keeps every Debug.Log message but prints only when OnGUIDraw is called.
		reporter.AddComponent<Reporter>();
		reporter.AddComponent<ReporterGUI>();
		GameObject bullet = Engine.Prefab("Bullet");
		bullet.AddComponent<Rigidbody2D>();
		bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		bullet.AddComponent<BulletController>().type = 10;
		// Melee is AI type 0 and enemy type 0 at x = 5 with reach 1.5; ranged is AI type 1 and
		// enemy type 2 at x = -6 with reach 5, and only it gets the bullet.
		melee = Enemy("Melee", 0, 0, 5, 1.5f, 1.8f);
		ranged = Enemy("Ranged", 1, 2, -6, 5, 5.5f);
		ranged.bullet = bullet;
	}

	static GameObject Button(string name, string tag, float x){
		GameObject button = new GameObject(name);
		button.tag = tag;
		button.transform.position = new Vector3(x, -4, 0);
		// A 3D collider, because EasyTouch picks with Physics.Raycast; the hero and enemies carry
		// only 2D colliders, so a touch on them picks nothing.
		button.AddComponent<BoxCollider>();
		return button;
	}

	static EnemyController Enemy(string name, int AItype, int typeOfEnemy, float x, float distanceAttack, float distanceAttackNone){
		GameObject go = new GameObject(name);
		go.tag = "Enemy";
		go.transform.position = new Vector3(x, 0, 0);
		EnemyController enemy = go.AddComponent<EnemyController>();
		enemy.AItype = AItype;
		enemy.typeOfEnemy = typeOfEnemy;
		enemy.speed = 1.5f;
		enemy.speedA = 2;
		enemy.distanceAttack = distanceAttack;
		enemy.distanceAttackNone = distanceAttackNone;
		enemy.rigi = go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		enemy.skeletonAnimationHead = go.AddComponent<SkeletonAnimation>();
		// Each attack animation raises PZ once halfway through, 0.25 s into the 0.5 s every
		// animation lasts here.
		foreach(string atk in new[] { "ATK1", "ATK2", "ATK3" }){
			enemy.skeletonAnimationHead.events[atk] = new[] { "PZ" };
		}
		enemy.barHP = new GameObject("barHP");
		enemy.barHP.transform.parent = go.transform;
		enemy.ClipHealthEnemy = enemy.barHP.AddComponent<tk2dClippedSprite>();
		enemy.blood = Engine.Prefab("blood");
		enemy.bloodCrit = Engine.Prefab("bloodCrit");
		foreach(GameObject number in new[] { enemy.blood, enemy.bloodCrit }){
			number.AddComponent<tk2dTextMesh>();
			number.AddComponent<SystemBloodController>();
		}
		enemy.Explode = Engine.Prefab("Explode");
		enemy.coin = Engine.Prefab("coin");
		enemy.coin.AddComponent<CoinDrop>();
		enemy.coin.AddComponent<Rotate>();
		return enemy;
	}

	/// <summary>
	/// One finger on the screen at that point, or none.
	/// </summary>
	public static void Touch(GameObject at, TouchPhase phase){
		// Replaces every current touch; it stays in Input.touches until replaced or cleared, so a
		// finger held over frames needs no new call.
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2(at.transform.position.x, at.transform.position.y), phase = phase } };
	}

	public static void Run(float seconds){
		// seconds × 60 is rounded to whole frames of 1/60 s: 0.3 s runs 18 frames, 0.1 s runs 6.
		for(int i = 0; i < Math.Round(seconds * 60); i++){
			Engine.Frame(1 / 60f);
		}
	}
}

public static class Program {
	public static void Main(string[] args){
		// Missing arguments fall back to 0, 0 and normal; a non-numeric hero or stage makes
		// int.Parse throw, and only the exact lowercase word hard sets hard mode.
		BattleScene.Build(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? int.Parse(args[1]) : 0, args.Length > 2 && args[2] == "hard");
		// Tracks whether the attack finger is down, so its first frame sends Began, later ones
		// Stationary, and the frame after them Ended.
		bool holding = false;
		for(int frame = 1; frame <= 720; frame++){
			// A double tap on the right move button, then the attack button held until an enemy falls.
			Input.touches = new Touch[0];
			// The second Began comes 8 frames, about 0.13 s, after the first, inside the 0.3 s
			// EasyTouch allows for a double tap on one object.
			if(frame == 70 || frame == 78){
				BattleScene.Touch(BattleScene.btnMove[0], TouchPhase.Began);
			}else if(frame == 73 || frame == 81){
				BattleScene.Touch(BattleScene.btnMove[0], TouchPhase.Ended);
			}else if(frame >= 180 && BattleScene.melee.HealthMaxEnemy > 0){
				BattleScene.Touch(BattleScene.btnAttack, holding ? TouchPhase.Stationary : TouchPhase.Began);
				holding = true;
			}else if(holding){
				BattleScene.Touch(BattleScene.btnAttack, TouchPhase.Ended);
				holding = false;
			}
			Engine.Frame(1 / 60f);
			// One line each 60 frames; frame / 60 is integer division, so frame 120 prints 2s.
			if(frame % 60 == 0){
				Transform hero = BattleScene.hero.transform;
				string line = $"{frame / 60,2}s hero x {hero.position.x:F2} hp {BattleScene.hero.HealthPlayer} combo {BattleScene.hero.textCombo.text} | camera x {BattleScene.cameraFollow.transform.position.x:F2}";
				foreach(GameObject go in GameManager.AllEnemy){
					EnemyController enemy = go.GetComponent<EnemyController>();
					line += $" | {go.name} x {go.transform.position.x:F2} hp {enemy.HealthMaxEnemy} {enemy.skeletonAnimationHead.AnimationName}";
				}
				Console.WriteLine($"{line} | coins {GameManager.totalCoin} exp {GameManager.ExpDie}");
			}
		}
	}
}
