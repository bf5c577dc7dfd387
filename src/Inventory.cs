/*
 * The player's items and score, kept on the level object. Awake fills counts (all zero) and
 * maxCounts for every item from the public max fields. AdjustCount keeps a count within 0..max,
 * shows it on the HUD and counts pickups. Flags are unlimited: a right click (or the flag button)
 * flags an unrevealed plot with nothing on it (so the player spawner or a powerup is never
 * replaced) or takes its flag away again. Landmines and lures are placed on the
 * clicked plot, the shotgun kills the zombie it is fired at, and the radar reveals every unflagged
 * mine within revealerRadius plots of the player. CollectCoin adds to the score. Start shows the
 * starting counts on the HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {
	public enum Item {
		None,
		Flag,
		Shotgun,
		Landmine,
		Lure,
		Revealer,
		Health,
		Invincible
	}

	public Dictionary<Item, int> counts;
	public Dictionary<Item, int> maxCounts;

	[System.NonSerialized]
	public int score;

	public int maxShotgunRounds = 18;
	public int maxLandmines = 9;
	public int maxLures = 9;
	public int maxRevealers = 9;
	public int maxHealth = 3;
	public int maxInvincibles = 1;

	public int revealerRadius = 3;

	public Flag flagPrefab;
	public Landmine landminePrefab;
	public Lure lurePrefab;
	public AudioClip shotgunSound;

	void Awake() {
		counts = new Dictionary<Item, int>();
		maxCounts = new Dictionary<Item, int>();
		foreach (Item item in System.Enum.GetValues(typeof(Item))) {
			counts[item] = 0;
			maxCounts[item] = 0;
		}
		maxCounts[Item.Shotgun] = maxShotgunRounds;
		maxCounts[Item.Landmine] = maxLandmines;
		maxCounts[Item.Lure] = maxLures;
		maxCounts[Item.Revealer] = maxRevealers;
		maxCounts[Item.Health] = maxHealth;
		maxCounts[Item.Invincible] = maxInvincibles;
	}

	// The HUD makes its widgets in its own Start; once it has, they show the starting counts.
	IEnumerator Start() {
		yield return null;
		foreach (Item item in System.Enum.GetValues(typeof(Item)))
			AdjustCount(item, 0);
	}

	public void AdjustCount(Item item, int amount) {
		counts[item] = Mathf.Max(0, Mathf.Min(counts[item] + amount, maxCounts[item]));

		HUDMaster hud = Level.GetHudMaster();
		switch (item) {
		case Item.Shotgun:
			hud.SetShotgunRounds(counts[item]);
			if (amount > 0) Statistics.Increment(IntStat.shotgunCollected);
			break;
		case Item.Landmine:
			hud.SetBombs(counts[item]);
			if (amount > 0) Statistics.Increment(IntStat.bombCollected);
			break;
		case Item.Lure:
			hud.SetLures(counts[item]);
			if (amount > 0) Statistics.Increment(IntStat.lureCollected);
			break;
		case Item.Revealer:
			hud.SetRadars(counts[item]);
			if (amount > 0) Statistics.Increment(IntStat.revealerCollected);
			break;
		case Item.Health:
			hud.SetHealth(counts[item], maxCounts[item]);
			if (amount > 0) Statistics.Increment(IntStat.healthCollected);
			break;
		case Item.Invincible:
			if (amount > 0) Statistics.Increment(IntStat.invincibleCollected);
			break;
		}
		if (amount > 0 && item != Item.None && item != Item.Flag)
			Statistics.Increment(IntStat.powerupsCollected);
	}

	public Item CheckNextPowerupForPlot(Plot plot) {
		return plot.isRevealed ? Item.None : Item.Flag;
	}

	public void ApplyPowerupToPlot(Plot plot) {
		ApplySpecificPowerupToPlot(CheckNextPowerupForPlot(plot), plot);
	}

	public void ApplySpecificPowerupToPlot(Item item, Plot plot) {
		if (item == Item.Flag) {
			if (plot.flagStatus == Plot.FlagStatus.Off && !plot.isRevealed && plot.GetSurfaceComponent<SurfaceComponent>() == null) {
				plot.SetSurfaceComponent(flagPrefab);
				plot.ChangeFlagStatus(plot.isMined ? Plot.FlagStatus.Flagged : Plot.FlagStatus.Incorrect);
				Level.GetComboSystem().MineFlag(plot.position);
			} else if (plot.flagStatus == Plot.FlagStatus.Flagged || plot.flagStatus == Plot.FlagStatus.Incorrect) {
				plot.SetSurfaceComponent(null);
				plot.ChangeFlagStatus(Plot.FlagStatus.Off);
				if (flagPrefab.removeSound != null)
					AudioSource.PlayClipAtPoint(flagPrefab.removeSound, plot.position);
			}
		} else if (item == Item.Landmine) {
			Place(plot, item, landminePrefab, IntStat.bombUsed);
		} else if (item == Item.Lure) {
			Place(plot, item, lurePrefab, IntStat.lureUsed);
		}
	}

	void Place(Plot plot, Item item, SurfaceComponent prefab, IntStat usedStat) {
		if (counts[item] == 0)
			return;
		plot.SetSurfaceComponent(prefab);
		AdjustCount(item, -1);
		Statistics.Increment(usedStat);
		Statistics.Increment(IntStat.powerupsUsed);
	}

	public void FireShotgun(Zombie zombie) {
		Transform player = Level.Player().transform;
		AdjustCount(Item.Shotgun, -1);
		Statistics.Increment(IntStat.shotgunUsed);
		Statistics.Increment(IntStat.powerupsUsed);
		Statistics.Increment(IntStat.zombiesKilledWithShotgun);
		Statistics.Max(IntStat.mostZombiesKilledWithOneShotgun, 1);
		if (shotgunSound != null)
			AudioSource.PlayClipAtPoint(shotgunSound, player.position);
		zombie.Kill(player);
	}

	public void TriggerRevealer() {
		if (counts[Item.Revealer] == 0)
			return;
		AdjustCount(Item.Revealer, -1);
		Statistics.Increment(IntStat.revealerUsed);
		Statistics.Increment(IntStat.powerupsUsed);

		Plot centre = Level.Field().NearestPlot(Level.Player().transform.position);
		int revealed = 0;
		for (int x = -revealerRadius; x <= revealerRadius; x++) {
			for (int y = -revealerRadius; y <= revealerRadius; y++) {
				Plot p = Level.Field().GetPlot(centre.X + x, centre.Y + y);
				if (p != null && p.isMined && p.flagStatus == Plot.FlagStatus.Off) {
					p.Reveal();
					p.ChangeFlagStatus(Plot.FlagStatus.Revealed);
					revealed++;
				}
			}
		}
		Statistics.Max(IntStat.mostMinesRevealedWithOneRevealer, revealed);
		Level.GetComboSystem().MineFlag(centre.position);
	}

	public void CollectCoin(int amount) {
		score += amount;
		Statistics.Set(IntStat.totalScoreAttained, score);
		// The HUD is gone while the level end tallies its bonuses.
		if (Level.GetHudMaster() != null)
			Level.GetHudMaster().SetScore(score);
	}
}
