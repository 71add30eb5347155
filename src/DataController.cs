/// <summary>
/// The game's data tables: what an enemy gives per stage, and each hero's stats and cooldowns.
/// </summary>
public class DataController {
	// Stages 0 to 29. Like the enemies' stats, rewards grow faster from stage 20 on.
	public static int[] goldsDrop = { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 30, 33, 36, 39, 42, 45, 48, 51, 54, 57 };
	public static int[] ExpDie = { 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40, 42, 44, 46, 48, 60, 66, 72, 78, 84, 90, 96, 102, 108, 114 };

	// Per hero: base attack, attack gained per level, and crit percent.
	public static int[] InfoBaseATKHr = { 60, 55, 70, 50, 65 };
	public static int[] IncreaseATKHr = { 12, 11, 14, 10, 13 };
	public static int[] InfoCritHr = { 10, 15, 5, 20, 10 };

	// Per hero, per skill: seconds before the skill can be used again.
	public static float[][] timeCoolDown = {
		new float[] { 5, 8, 12 },
		new float[] { 6, 9, 14 },
		new float[] { 4, 8, 10 },
		new float[] { 5, 10, 15 },
		new float[] { 6, 8, 12 }
	};
}
