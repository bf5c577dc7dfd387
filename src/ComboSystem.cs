/*
 * Turns game events into coin rewards and pop-ups. Zombie kills that follow each other within a
 * timeout build a chain, and the chain length multiplies each reward. The longest chains are saved
 * to statistics, and mine counts that cross milestones spawn ComboEffect pop-ups. Update ends each
 * chain once its end time passes.
 */
using UnityEngine;

public class ComboSystem : MonoBehaviour {
	
	public enum ZombDeathType {
		Shotgun,
		Mine,
		Bomb,
		Lure,
		Suicide,
		Unknown
	}
	
	public ComboEffect comboPrefab;
	
	public Sparkle sparklePrefab;
	private int sparkleComboMultiplier = 0;
	public float sparkleComboTimeout = 2;
	private float sparkleEndTime = 0;
	
	private int lastMineCount = 0;
	
	public float numberComboTimeout = 2;

	/// <summary>
	/// Counts the kills in the current chain; it is zero when no chain is running.
	/// </summary>
	private int zombieComboMultiplier = 0;
	public float zombieComboTimeout = 2;
	private float zombieEndTime = 0;
	
	private int zombieValue = 100;
	private int mineValue = 5;
	private int flaggedMineValue = 10;
	private int brainMineValue = 20;
	
	// Update is called once per frame
	public void Update () {
		// A chain lapses once no event has extended its end time within the timeout.
		if(Time.time > zombieEndTime) zombieComboMultiplier = 0;
		if(Time.time > sparkleEndTime) sparkleComboMultiplier = 0;
		
		if(Level.CHEATS && Input.GetKeyDown(KeyCode.Y)) {
			Instantiate(comboPrefab, Level.Player().transform.position, Quaternion.identity);
		}
	}
	
	private void ShowCombo(Vector3 location, ComboEffect.Kind kind, string val) {
		ComboEffect combo = (ComboEffect) Instantiate(comboPrefab, location, Quaternion.identity);
		combo.Set(kind, val);
	}
	
	public void PercentProgress(float percent) {
	}
	
	public void SetStartingDistance(int distanceRemaining) {
		ShowCombo(Vector3.zero, ComboEffect.Kind.Progress, string.Format(Localizer.menus["DistanceRemaining"], distanceRemaining));
	}
	
	public void DistanceRemainingProgress(int distanceRemaining) {
	}
	
	
	public void ZombieKill(Vector3 location, ZombDeathType deathType, float multiplier) {
		zombieComboMultiplier ++;
		zombieEndTime = Time.time + zombieComboTimeout;
		
		// The reward grows with the chain, e.g. the third kill within 2 s at multiplier 1.5 pays 3
		// * RoundToInt(150) = 450 coins.
		Bonus(location, zombieComboMultiplier*Mathf.RoundToInt(multiplier * zombieValue));
		
		switch(deathType) {
		case ZombDeathType.Bomb:
			Statistics.Max(IntStat.highestBombCombo, zombieComboMultiplier);
			break;
		case ZombDeathType.Lure:
			Statistics.Max(IntStat.highestLureCombo, zombieComboMultiplier);
			break;
		case ZombDeathType.Mine:
			Statistics.Max(IntStat.highestMineCombo, zombieComboMultiplier);
			break;
		case ZombDeathType.Shotgun:
			Statistics.Max(IntStat.highestShotgunCombo, zombieComboMultiplier);
			break;
		case ZombDeathType.Suicide:
			break;
		case ZombDeathType.Unknown:
			Debug.LogWarning("A zombie was killed and we don't know how!");
			break;
		}
		
		// The first kill of a chain earns coins but shows no pop-up.
		if(zombieComboMultiplier > 1) {
			ShowCombo(location, ComboEffect.Kind.Kill, string.Format("\n{0}", string.Format(Localizer.menus["ZombieMultiplier"], zombieComboMultiplier)));
		}
		
		Statistics.Max(IntStat.zombiesKilledInARow, zombieComboMultiplier);
	}
	
	public void ZombieKill(Vector3 location, ZombDeathType deathType, float multiplier, Plot plot) {
		ZombieKill(location, deathType, multiplier);
		// Extra payment depends on the plot the zombie died on: 20 per chain step on a flagged
		// plot with a Lure, 10 on a flagged plot, otherwise 5.
		if(plot.flagStatus == Plot.FlagStatus.Flagged) {
			if(plot.GetSurfaceComponent<Lure>() != null) {
				Bonus(location, zombieComboMultiplier*brainMineValue);
				
			} else {
				Bonus(location, zombieComboMultiplier*flaggedMineValue);
			}
		} else {
			Bonus(location, zombieComboMultiplier*mineValue);
		}
	}
	
	public void Score(int score, Vector3 location) {
		// Zero gets no sign; ComboEffect picks its font colour from the leading + or -.
		string val = Mathf.Abs(score).ToString();
		if(score < 0) {
			val = "-" + val;
		}
		if(score > 0) {
			val = "+" + val;
		}
		ShowCombo(location, ComboEffect.Kind.Score, val);
	}
	
	public void SparkleGrab(Vector3 location) {
		sparkleComboMultiplier ++;
		sparkleEndTime = Time.time + sparkleComboTimeout;
	}
	
	public void MineFlag(Vector3 location) {
		int mines = Statistics.LevelGet(IntStat.minesCleared);
		// Pop-ups mark 5, 10, 20 and 35 cleared mines, then every multiple of 25 from 50. For
		// example, going from 48 to 51 shows one, because 48/25 floors to 1 and 51/25 to 2. Only
		// one pop-up shows per call, even if several milestones were crossed.
		if(lastMineCount < 5 && mines >= 5) {
			ShowCombo(location, ComboEffect.Kind.Flag, mines.ToString());
		} else if(lastMineCount < 10 && mines >= 10) {
			ShowCombo(location, ComboEffect.Kind.Flag, mines.ToString());
		} else if(lastMineCount < 20 && mines >= 20) {
			ShowCombo(location, ComboEffect.Kind.Flag, mines.ToString());
		} else if(lastMineCount < 35 && mines >= 35) {
			ShowCombo(location, ComboEffect.Kind.Flag, mines.ToString());
		} else if(mines >= 50 && Mathf.Floor((float) lastMineCount/25) < Mathf.Floor((float) mines/25)) {
			ShowCombo(location, ComboEffect.Kind.Flag, mines.ToString());
		}
		
		// Max keeps the milestone mark from moving back if the count drops.
		lastMineCount = Mathf.Max(lastMineCount, mines);
	}
	
	public void Bonus(Vector3 location, int amount) {
		Level.GetInventory().CollectCoin(amount);
	}
}
