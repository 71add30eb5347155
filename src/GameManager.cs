using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game state shared by the scenes: the menus set the hero, stage and upgrades, and the battle
/// keeps its enemies and winnings here.
/// </summary>
public class GameManager {
	public static int idplayer;
	public static int stage;
	public static bool isHard;
	public static bool isStop;
	public static bool isWinLose;
	// Upgrade bonuses: [1] adds attack, [3] adds crit percent.
	public static int[] IncreaseSpecial = new int[4];
	public static int[] levelPlayer = { 1, 1, 1, 1, 1 };
	public static string[][] nameSpriteSkill = {
		new string[] { "h1skill1", "h1skill2", "h1skill3" },
		new string[] { "h2skill1", "h2skill2", "h2skill3" },
		new string[] { "h3skill1", "h3skill2", "h3skill3" },
		new string[] { "h4skill1", "h4skill2", "h4skill3" },
		new string[] { "h5skill1", "h5skill2", "h5skill3" }
	};
	public static int totalCoin;
	public static int ExpDie;
	public static List<GameObject> AllEnemy = new List<GameObject>();
}
