// Tests through the battle scene as the example builds it. The scene is shared static state, so
// the tests run one at a time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor puts the shared static state back
/// before every one; IncreaseSpecial and levelPlayer get fresh arrays because tests write into
/// them.
/// </summary>
public class BattleTests {
	public BattleTests(){
		Engine.Clear();
		GameManager.AllEnemy.Clear();
		GameManager.isStop = GameManager.isWinLose = false;
		GameManager.totalCoin = GameManager.ExpDie = 0;
		GameManager.IncreaseSpecial = new int[4];
		GameManager.levelPlayer = new[] { 1, 1, 1, 1, 1 };
	}

	// The battle scene with only one of its enemies, at x, and the hero at 0.
	static EnemyController Scene(bool melee, float x, int stage = 0, bool isHard = false){
		BattleScene.Build(0, stage, isHard);
		Object.Destroy((melee ? BattleScene.ranged : BattleScene.melee).gameObject);
		EnemyController enemy = melee ? BattleScene.melee : BattleScene.ranged;
		Place(enemy, x);
		return enemy;
	}

	/// <summary>
	/// Only x is set; y and z go back to 0.
	/// </summary>
	static void Place(Component c, float x){
		c.transform.position = new Vector3(x, 0, 0);
	}

	static string Anim(EnemyController enemy){
		return enemy.skeletonAnimationHead.AnimationName;
	}

	/// <summary>
	/// IncreaseSpecial[3] adds crit percent, so minus the hero's own crit percent leaves a chance
	/// of 0: for hero 2, 5 − 5.
	/// </summary>
	static void NoCrits(int idplayer){
		GameManager.IncreaseSpecial[3] = -DataController.InfoCritHr[idplayer];
	}

	/// <summary>
	/// The second Began comes two frames after the first, inside the 0.3 s double-tap window; the
	/// 0.3 s that follows lets the 0.2 s dash finish.
	/// </summary>
	static void DoubleTap(GameObject at){
		foreach(TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended, TouchPhase.Began, TouchPhase.Ended }){
			BattleScene.Touch(at, phase);
			Engine.Frame(1 / 60f);
		}
		Input.touches = new Touch[0];
		BattleScene.Run(0.3f);
	}

	// Waits for the enemy's next attack, puts the hero dx from it, and tells what health the
	// hero lost to the attack.
	static int Strike(EnemyController enemy, float dx){
		do {
			Engine.Frame(1 / 60f);
		} while(!Anim(enemy).StartsWith("ATK"));
		int health = BattleScene.hero.HealthPlayer;
		// The hero is moved just as the attack starts, before its PZ event at 0.25 s, and the 0.5
		// s run covers the rest of the animation.
		Place(BattleScene.hero, enemy.transform.position.x + dx);
		BattleScene.Run(0.5f);
		return health - BattleScene.hero.HealthPlayer;
	}

	[Fact]
	public void AttackButtonHitsTheEnemyInReachOnTheSideTheHeroFaces(){
		GameManager.levelPlayer[2] = 3;
		NoCrits(2);
		BattleScene.Build(2, 0, false);
		// The hero starts facing right, so melee at 1.5 is in front and ranged at -1.5 behind,
		// both within the reach of 2.5.
		Place(BattleScene.melee, 1.5f);
		Place(BattleScene.ranged, -1.5f);
		BattleScene.Run(0.1f);
		float front = BattleScene.melee.HealthMaxEnemy, behind = BattleScene.ranged.HealthMaxEnemy;
		BattleScene.Touch(BattleScene.hero.gameObject, TouchPhase.Stationary);
		BattleScene.Run(0.1f);
		Assert.Equal(front, BattleScene.melee.HealthMaxEnemy);
		BattleScene.Touch(BattleScene.btnAttack, TouchPhase.Stationary);
		// The button is held for 12 frames, but OnclickAttack starts a hit only 0.4 s after the
		// last, so exactly one lands and the combo reads 1.
		BattleScene.Run(0.2f);
		// 70 + 14 x (3 - 1), less up to a fifth.
		Assert.InRange(front - BattleScene.melee.HealthMaxEnemy, 78, 98);
		Assert.Equal(behind, BattleScene.ranged.HealthMaxEnemy);
		Assert.Equal("1", BattleScene.hero.textCombo.text);
		Assert.Equal("h3atk", BattleScene.btnAttack.GetComponent<tk2dSprite>().spriteName);
	}

	[Fact]
	public void DoubleTapOnAMoveButtonDashesTheHero(){
		Scene(true, 30);
		DoubleTap(BattleScene.hero.gameObject);
		Assert.Equal(0, BattleScene.hero.transform.position.x);
		DoubleTap(BattleScene.btnMove[0]);
		Assert.Equal(2, BattleScene.hero.transform.position.x, 3);
		DoubleTap(BattleScene.btnMove[1]);
		Assert.Equal(0, BattleScene.hero.transform.position.x, 3);
	}

	static GameObject Bullet(int type, float x, int damage){
		GameObject go = new GameObject("bullet");
		Place(go.transform, x);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		BulletController bullet = go.AddComponent<BulletController>();
		bullet.type = type;
		bullet.damageBullet = damage;
		return go;
	}

	[Fact]
	public void BulletsHitTheirOwnTargetsAndLiveTheirTime(){
		NoCrits(0);
		EnemyController enemy = Scene(true, 3);
		BattleScene.Run(0.1f);
		float health = enemy.HealthMaxEnemy;
		// Hero at 0 and enemy at 3: the type-10 bullet lies on the hero, the type-3 one on the
		// enemy, the type-5 one on neither.
		GameObject enemyBullet = Bullet(10, 0.3f, 50), heroBullet = Bullet(3, 3, 40), shortBullet = Bullet(5, 10, 40);
		BattleScene.Run(0.1f);
		Assert.Equal(950, BattleScene.hero.HealthPlayer);
		Assert.True(enemyBullet == null);
		Assert.InRange(health - enemy.HealthMaxEnemy, 32, 40);
		BattleScene.Run(0.4f);
		// The type-3 bullet outlives its hit and lasts between 0.5 and 0.75 s; the type-5 one
		// lasts under 0.5 s.
		Assert.True(heroBullet != null);
		Assert.True(shortBullet == null);
		BattleScene.Run(0.25f);
		Assert.True(heroBullet == null);
	}

	[Theory]
	[InlineData(0, 30f, 15f)]
	[InlineData(1, 6f, 1f)]
	[InlineData(1, 30f, 2.45f)]
	public void CameraFollowsTheHeroWithinItsClamps(int typeCamera, float heroX, float cameraX){
		Scene(true, 20);
		BattleScene.cameraFollow.typeCamera = typeCamera;
		Place(BattleScene.hero, heroX);
		BattleScene.Run(0.1f);
		Assert.Equal(cameraX, BattleScene.cameraFollow.transform.position.x, 3);
	}

	[Fact]
	public void ShakingHoldsTheCameraUntilTheShakeEnds(){
		Scene(true, 20);
		Place(BattleScene.hero, 10);
		BattleScene.Run(0.1f);
		Transform cam = BattleScene.cameraFollow.transform;
		BattleScene.cameraFollow.ShakeCamera();
		Place(BattleScene.hero, 12);
		BattleScene.Run(0.5f);
		// While the shake runs the camera jitters about 7, where it stood for the hero at 10,
		// instead of following to 12; once it ends it settles at 9, three behind.
		Assert.InRange(cam.position.x, 6.6f, 7.4f);
		BattleScene.Run(0.15f);
		Assert.Equal(9, cam.position.x, 3);
		BattleScene.cameraFollow.ShakeCamera1();
		Place(BattleScene.hero, 14);
		BattleScene.Run(0.1f);
		Assert.InRange(cam.position.x, 8.75f, 9.25f);
		BattleScene.Run(0.15f);
		Assert.Equal(11, cam.position.x, 3);
	}

	[Theory]
	[InlineData(5, false, 1409, 168, 10)]
	[InlineData(20, false, 6142, 725, 30)]
	[InlineData(21, true, 9657, 1518, 49)]
	public void EnemyStrengthComesFromTheStatTables(int stage, bool isHard, int health, int attack, int coins){
		// For normal stages the coins match goldsDrop, 10 at stage 5 and 30 at stage 20; the hard
		// row expects 49 where the table holds 33.
		EnemyController enemy = Scene(true, 30, stage, isHard);
		BattleScene.Run(0.1f);
		Assert.Equal(health, enemy.HealthMaxEnemy);
		Assert.Equal(attack, enemy.damageEnemy);
		enemy.getHitPlayer(1000000, 0);
		BattleScene.Run(0.3f);
		Assert.Equal(coins, GameManager.totalCoin);
	}

	[Fact]
	public void MeleeEnemyChasesWaitsThenStrikesInReachAndFacing(){
		EnemyController enemy = Scene(true, 3);
		BattleScene.Run(0.5f);
		Assert.Equal("Run", Anim(enemy));
		// A speed of 1.5 over 0.5 s would take it from 3 to 2.25, inside this range.
		Assert.InRange(enemy.transform.position.x, 2, 2.5f);
		BattleScene.Run(1.4f);
		Assert.Equal("Stand", Anim(enemy));
		Assert.Equal(1000, BattleScene.hero.HealthPlayer);
		// At dx = -1 the hero is within the distanceAttack of 1.5 on the side the enemy faces; at
		// -3 it is out of reach, and at +1 behind.
		Assert.Equal(enemy.damageEnemy, Strike(enemy, -1));
		Assert.Equal(0, Strike(enemy, -3));
		Assert.Equal(0, Strike(enemy, 1));
		// Beyond 40 units it waits for the hero, and chases once the hero comes within them.
		Engine.Clear();
		GameManager.AllEnemy.Clear();
		enemy = Scene(true, 45);
		BattleScene.Run(0.5f);
		// From 45 the hero at 0 is beyond 40 units, so the enemy stays; the hero at 6 is 39 away.
		Assert.Equal(45, enemy.transform.position.x);
		Place(BattleScene.hero, 6);
		BattleScene.Run(0.5f);
		Assert.Equal("Run", Anim(enemy));
	}

	[Fact]
	public void RangedEnemyShootsFromItsBandAndRunsFromTheHero(){
		EnemyController enemy = Scene(false, -4);
		BattleScene.Run(2.6f);
		// At 4 units the hero is inside the ranged enemy's distanceAttack of 5, so it holds its
		// place and one shot lands in 2.6 s.
		Assert.Equal(-4, enemy.transform.position.x);
		Assert.Equal(1000 - enemy.damageEnemy, BattleScene.hero.HealthPlayer);
		// Past x = 20 it always runs left.
		Place(enemy, 21);
		Place(BattleScene.hero, 22.5f);
		BattleScene.Run(0.5f);
		Assert.Equal("Run", Anim(enemy));
		Assert.InRange(enemy.transform.position.x, 19.9f, 20.1f);
	}

	[Theory]
	[InlineData(false, "blood(Clone)", 40, 50)]
	[InlineData(true, "bloodCrit(Clone)", 60, 75)]
	public void HitsTakeHealthShowTheDamageAndPlayHitOrFall(bool crit, string number, int least, int most){
		// 100 makes every hit crit; the crit bounds 60 to 75 are 1.5 times the normal 40 to 50,
		// which is 50 less up to a fifth.
		GameManager.IncreaseSpecial[3] = crit ? 100 : -DataController.InfoCritHr[0];
		EnemyController enemy = Scene(true, 3);
		BattleScene.Run(1 / 60f);
		float health = enemy.HealthMaxEnemy;
		enemy.getHitPlayer(50, 1);
		// A hit on the scene's first frame changes nothing; after 0.1 s one does.
		Assert.Equal(health, enemy.HealthMaxEnemy);
		BattleScene.Run(0.1f);
		enemy.getHitPlayer(50, 1);
		int dealt = (int)(health - enemy.HealthMaxEnemy);
		Assert.InRange(dealt, least, most);
		Assert.Equal(dealt / health, enemy.ClipHealthEnemy.ClipRect.x, 4);
		Assert.Equal("Hit", Anim(enemy));
		BattleScene.Run(1 / 60f);
		Assert.Equal(dealt.ToString(), Engine.scene.Single(g => g.name == number).GetComponent<tk2dTextMesh>().text);
		BattleScene.Run(0.5f);
		// With 2 as the second argument the hit plays Fall rather than Hit.
		enemy.getHitPlayer(50, 2);
		Assert.Equal("Fall", Anim(enemy));
	}

	static int Coins(){
		return Engine.scene.Count(g => g.GetComponent<CoinDrop>() != null);
	}

	[Fact]
	public void DeadEnemyDropsCoinsAndFadesAway(){
		EnemyController enemy = Scene(true, 3);
		int killed = 0;
		enemy.EnemyKilled += (sender, e) => killed++;
		BattleScene.Run(0.1f);
		enemy.getHitPlayer(1000000, 0);
		enemy.getHitPlayer(1000000, 0);
		// A second killing hit on a dead enemy raises EnemyKilled no more.
		Assert.Equal(1, killed);
		Assert.Equal(1, Coins());
		BattleScene.Run(0.15f);
		// One coin appears at death and a second 0.15 s later; goldsDrop[0] and ExpDie[0], 5 and
		// 10, are counted only by 0.25 s.
		Assert.Equal(2, Coins());
		Assert.Equal(0, GameManager.totalCoin);
		BattleScene.Run(0.1f);
		Assert.Equal(5, GameManager.totalCoin);
		Assert.Equal(10, GameManager.ExpDie);
		BattleScene.Run(0.6f);
		// About 0.85 s after death the body fades but is still listed; by 2.05 s it and both coins
		// are gone.
		Assert.InRange(enemy.skeletonAnimationHead.skeleton.a, 0, 0.9f);
		Assert.Contains(enemy.gameObject, GameManager.AllEnemy);
		BattleScene.Run(1.2f);
		Assert.Empty(GameManager.AllEnemy);
		Assert.True(enemy == null);
		Assert.Equal(0, Coins());
	}

	[Fact]
	public void UltimateDealsItsCountedHitsAfterItEnds(){
		GameManager.levelPlayer[0] = 3;
		NoCrits(0);
		EnemyController enemy = Scene(true, 3);
		BattleScene.Run(0.1f);
		float health = enemy.HealthMaxEnemy;
		for(int i = 0; i < 3; i++){
			// Three counted hits, then the ultimate's end; their damage lands between 0.1 and 0.25
			// s after CompleteUltimate.
			enemy.GetHit();
		}
		enemy.CompleteUltimate();
		BattleScene.Run(0.1f);
		Assert.Equal(health, enemy.HealthMaxEnemy);
		BattleScene.Run(0.15f);
		// 3 x (60 + 12 x (3 - 1)) / 10, less up to a fifth.
		Assert.InRange(health - enemy.HealthMaxEnemy, 19, 24);
	}

	[Fact]
	public void SkillIconCountsItsCooldownDown(){
		BattleScene.Build(1, 0, false);
		BattleScene.Run(0.1f);
		IconSkillController icon = BattleScene.iconSkill;
		Assert.Equal("h2skill1", icon.GetComponent<tk2dSprite>().spriteName);
		icon.UseSkill();
		// Hero 1's first skill cools for timeCoolDown[1][0], 6 s, so the collider is back and the
		// clip hidden by 7 s.
		Assert.Equal("6", icon.textmeshNumber.text);
		Assert.False(icon.GetComponent<BoxCollider>().enabled);
		Assert.True(icon.clipSkill.gameObject.activeSelf);
		BattleScene.Run(3);
		Assert.InRange(double.Parse(icon.textmeshNumber.text), 2.5, 3.5);
		Assert.False(icon.GetComponent<BoxCollider>().enabled);
		BattleScene.Run(4);
		Assert.True(icon.GetComponent<BoxCollider>().enabled);
		Assert.False(icon.clipSkill.gameObject.activeSelf);
	}

	[Fact]
	public void TouchLogShowsInTheLogViewer(){
		BattleScene.Build(0, 0, false);
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter screen = new System.IO.StringWriter();
		// Standard output goes to a StringWriter to catch what the log viewer prints, and is put
		// back before the assertion.
		System.Console.SetOut(screen);
		BattleScene.Touch(BattleScene.btnAttack, TouchPhase.Stationary);
		Engine.Frame(1 / 60f);
		BattleScene.Touch(BattleScene.hero.gameObject, TouchPhase.Ended);
		Engine.Frame(1 / 60f);
		System.Console.SetOut(console);
		Assert.Equal(new[] { "Began attack", "Ended null" }, screen.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void RotateTurnsAboutYOnly(){
		GameObject coin = new GameObject("coin");
		coin.transform.eulerAngles = new Vector3(10, 0, 20);
		coin.AddComponent<Rotate>();
		BattleScene.Run(1);
		Assert.Equal(10, coin.transform.eulerAngles.x);
		// x and z keep their values while y goes from 0 to 100 in one second.
		Assert.Equal(100, coin.transform.eulerAngles.y, 2);
		Assert.Equal(20, coin.transform.eulerAngles.z);
	}

	[Fact]
	public void EnemyStandsStillWhilePausedAndOnceTheHeroFalls(){
		EnemyController enemy = Scene(true, 4);
		GameManager.isStop = true;
		BattleScene.Run(1);
		Assert.Equal(4, enemy.transform.position.x);
		Assert.Equal("Stand", Anim(enemy));
		GameManager.isStop = false;
		// 1000 damage takes the hero to 0 and sets isWinLose; the enemy then stands as it did
		// while paused.
		BattleScene.hero.getHit_Enemy(1000);
		Assert.True(GameManager.isWinLose);
		BattleScene.Run(1);
		Assert.Equal(4, enemy.transform.position.x);
		Assert.Equal("Stand", Anim(enemy));
	}

	[Fact]
	public void Type16PicksItsAttackByDistance(){
		BattleScene.Build(0, 0, false);
		foreach(EnemyController enemy in new[] { BattleScene.melee, BattleScene.ranged }){
			enemy.AItype = 0;
			enemy.typeOfEnemy = 16;
			enemy.distanceAttack = 3;
			enemy.distanceAttackNone = 3.5f;
		}
		Place(BattleScene.melee, 2.5f);
		Place(BattleScene.ranged, -1.5f);
		// At 2.5 from the hero the enemy plays ATK1 and at 1.5 ATK2, both inside the
		// distanceAttack of 3.
		BattleScene.Run(2.2f);
		Assert.Equal("ATK1", Anim(BattleScene.melee));
		Assert.Equal("ATK2", Anim(BattleScene.ranged));
	}

	[Theory]
	[InlineData(0, "ATK2")]
	[InlineData(11, "ATK3")]
	public void RollRangeKeepsATypeToItsAttacks(int typeOfEnemy, string never){
		EnemyController enemy = Scene(true, 1);
		enemy.typeOfEnemy = typeOfEnemy;
		// Raised so the hero lives through 20 s of attacks; a fallen hero would stop the enemy, as
		// the pause test shows.
		BattleScene.hero.HealthPlayer = 1000000;
		HashSet<string> seen = new HashSet<string>();
		for(int i = 0; i < 1200; i++){
			Engine.Frame(1 / 60f);
			seen.Add(Anim(enemy));
		}
		Assert.Contains("ATK1", seen);
		Assert.DoesNotContain(never, seen);
	}

	[Fact]
	public void TwoSidedStrikeLungesAndHitsBehind(){
		EnemyController enemy = Scene(true, 1);
		enemy.typeOfEnemy = 17;
		// The hero at +1 is behind an enemy that faced it from 1, yet the strike still takes 66.
		Assert.Equal(66, Strike(enemy, 1));
		// The lunge takes it 4.5 the way it faces, before it runs back to the hero.
		float least = 1;
		for(int i = 0; i < 40; i++){
			Engine.Frame(1 / 60f);
			least = System.Math.Min(least, enemy.transform.position.x);
		}
		Assert.Equal(-3.5f, least, 1);
	}

	[Fact]
	public void SecondAttackOfType10PushesTheHeroAway(){
		EnemyController enemy = Scene(true, 1);
		enemy.typeOfEnemy = 10;
		// The roll is random, so set it: 4 picks ATK2.
		typeof(EnemyController).GetField("randomAtk", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemy, 4);
		// Enemy at 1, hero at 0: the hit takes damageEnemy and PushPlayer moves the hero 1 unit
		// left, away from the enemy, over 0.5 s.
		BattleScene.Run(2.9f);
		Assert.Equal(1000 - enemy.damageEnemy, BattleScene.hero.HealthPlayer);
		Assert.Equal(-1, BattleScene.hero.transform.position.x, 2);
	}
}
