/*
 * One cell of the level grid, kept in the FieldGraphNode tree, which writes its X and Y. A plot
 * holds at most one ground component (mine, zombie den, trigger) and one surface component (flag,
 * powerup, home base, player spawner), its doodads, and the plot effects drawn on it. Its tile is
 * a PlotEffect on the level's PlotMaster, or a BorderPlotEffect while it is blocked. Revealing it
 * shows the number of mined neighbours and reveals its components; stepping on it hands the
 * character to them. Flag status changes keep the level's mine statistics.
 */
using UnityEngine;
using System.Collections.Generic;

public class Plot {

	public enum FlagStatus { Off, Flagged, Incorrect, Revealed, Detonated }

	const string hiddenTile = "plot_unexplored_pma";
	const string revealedTile = "plot_explored_pma";
	const string boundsTile = "plot_bounds_pma";
	const string hilightEffect = "hilight_apma";
	const string spawnHoleEffect = "zombieHole_pma";

	static int lastID = 0;

	public int ID = ++lastID;
	public float X, Y;
	public PlotMaster master = Level.GetPlotMaster();
	public bool isRevealed, isBlocked, playerDiedHere;
	public FlagStatus flagStatus = FlagStatus.Off;
	public int NearbyMines;

	GroundComponent ground;
	SurfaceComponent surface;
	List<Doodad> doodads = new List<Doodad>();
	List<PlotEffect> effects = new List<PlotEffect>();
	PlotEffect tile;
	NumberEffect number;
	HilightEffect hilight, clickHilight;

	public Vector3 position { get { return new Vector3(X, 0, Y); } }

	public bool isMined { get { return (ground as Mine) != null; } }

	// Components. A ground component placed or cleared recounts the neighbours' NearbyMines at once,
	// so that FieldGenerator.MinePlots scans the field with its candidate mine counted; for a surface
	// component the bool says whether they are recounted (the callers pass false).
	public GroundComponent SetGroundComponent(GroundComponent prefab, bool updateNearby) {
		Clear(ground);
		ground = Place(prefab);
		if (isMined && !Level.AllImportantPlots().Contains(this)) {
			Level.AllImportantPlots().Add(this);
		}
		UpdateNeighbours();
		return ground;
	}

	public SurfaceComponent SetSurfaceComponent(SurfaceComponent prefab) {
		return SetSurfaceComponent(prefab, false);
	}

	public SurfaceComponent SetSurfaceComponent(SurfaceComponent prefab, bool updateNearby) {
		Clear(surface);
		surface = Place(prefab);
		if (updateNearby) {
			UpdateNeighbours();
		}
		return surface;
	}

	public T GetGroundComponent<T>() where T : GroundComponent {
		return ground as T;
	}

	public T GetSurfaceComponent<T>() where T : SurfaceComponent {
		return surface as T;
	}

	// Forgets a component that removes itself (PlotComponent.Kill).
	public void Remove(PlotComponent c) {
		if (c == ground) ground = null;
		if (c == surface) surface = null;
	}

	T Place<T>(T prefab) where T : PlotComponent {
		if (prefab == null) {
			return null;
		}
		T c = (T)Object.Instantiate(prefab, position, prefab.transform.rotation);
		c.plot = this;
		if (isRevealed) {
			c.Reveal();
		}
		return c;
	}

	void Clear(PlotComponent c) {
		if (c != null) {
			c.plot = null;
			Object.Destroy(c.gameObject);
		}
	}

	// Doodads: by index into LevelElements.doodads (a null entry draws nothing; LevelElements.blocked
	// says which indices block the plot), or by prefab.
	public void AddDoodad(int index) {
		LevelElements elements = Level.GetLevelElements();
		AddDoodad(elements.doodads[index]);
		if (elements.blocked[index]) {
			Block();
		} else {
			UpdateTile();
		}
	}

	public void AddDoodad(Doodad prefab) {
		if (prefab != null) {
			doodads.Add((Doodad)Object.Instantiate(prefab, position, prefab.transform.rotation));
		}
	}

	public void Block() {
		isBlocked = true;
		UpdateTile();
	}

	public void WipeClean() {
		foreach (Doodad d in doodads) {
			Object.Destroy(d.gameObject);
		}
		doodads.Clear();
		SetGroundComponent(null, false);
		SetSurfaceComponent(null, false);
		isBlocked = false;
		UpdateTile();
	}

	public bool IsEmpty() {
		return !isBlocked && ground == null && surface == null;
	}

	public bool IsEmptyAndSafe() {
		return IsEmpty() && NearbyMines == 0;
	}

	// Mines
	public void UpdateNearbyMines() {
		NearbyMines = 0;
		foreach (Plot p in Level.Field().GetNearbyNodes(X, Y)) {
			if (p.isMined) NearbyMines++;
		}
		if (isRevealed) {
			ShowNumber();
		}
	}

	void UpdateNeighbours() {
		foreach (Plot p in Level.Field().GetNearbyNodes(X, Y)) {
			p.UpdateNearbyMines();
		}
	}

	public void Reveal() {
		if (isRevealed) {
			return;
		}
		isRevealed = true;
		if (!isBlocked) {
			Statistics.Increment(IntStat.tilesRevealed);
		}
		UpdateTile();
		ShowNumber();
		if (ground != null) ground.Reveal();
		if (surface != null) surface.Reveal();
	}

	void ShowNumber() {
		if (number != null) {
			number.Remove();
		}
		if (NearbyMines > 0 && !isMined) {
			number = AddEffect<NumberEffect>(string.Empty);
			number.SetNumber(NearbyMines);
		}
	}

	public void StepOn(Character character) {
		if (ground != null) ground.StepOn(character, this);
		if (surface != null) surface.StepOn(character, this);
	}

	// A negative cost means the plot cannot be crossed under these rules.
	public bool Traversible(GroundRules rules) {
		return TravelCost(rules) >= 0;
	}

	public float TravelCost(GroundRules rules) {
		if (isBlocked) {
			return rules.costs[GroundRules.Kind.Obstacle];
		}
		float cost = isRevealed ? 0 : rules.unexploredCost;
		foreach (PlotComponent c in new PlotComponent[] { ground, surface }) {
			if (cost >= 0 && c != null && !(isRevealed && c.UnexploredOnly())) {
				float k = (c is Powerup) ? rules.powerupCost : rules.costs[c.Kind()];
				cost = (k < 0) ? k : cost + k;
			}
		}
		return (cost < 0) ? cost : cost + NearbyMines * rules.nearbyMinesMultiplier;
	}

	// Keeps the level's mine statistics for the change; a return to Off undoes what the old status
	// counted, and a mine is counted as cleared only once.
	public void ChangeFlagStatus(FlagStatus s) {
		if (s == flagStatus) {
			return;
		}
		if (s == FlagStatus.Off) {
			CountStatus(flagStatus, -1);
		} else {
			CountStatus(s, 1);
			if (Clears(s) && Clears(flagStatus)) {
				Statistics.Decrement(IntStat.minesCleared);
			}
			if (!Level.AllImportantPlots().Contains(this)) {
				Level.AllImportantPlots().Add(this);
			}
		}
		flagStatus = s;
	}

	static bool Clears(FlagStatus s) {
		return s == FlagStatus.Flagged || s == FlagStatus.Revealed || s == FlagStatus.Detonated;
	}

	static void CountStatus(FlagStatus s, int d) {
		if (s == FlagStatus.Flagged) Statistics.Add(IntStat.minesFlagged, d);
		if (s == FlagStatus.Incorrect) Statistics.Add(IntStat.minesIncorrectlyGuessed, d);
		if (s == FlagStatus.Revealed) Statistics.Add(IntStat.minesRevealed, d);
		if (s == FlagStatus.Detonated) Statistics.Add(IntStat.minesDetonated, d);
		if (s == FlagStatus.Flagged || s == FlagStatus.Incorrect) Statistics.Add(IntStat.minesClearedOrGuessed, d);
		if (Clears(s)) Statistics.Add(IntStat.minesCleared, d);
	}

	// Effects
	public T AddEffect<T>(string name) where T : PlotEffect, new() {
		T e = new T();
		e.position = position;
		e.Name = name;
		e.Init();
		effects.Add(e);
		return e;
	}

	public T AddUniqueEffect<T>(string name) where T : PlotEffect, new() {
		foreach (PlotEffect e in effects) {
			if (e.Name == name) return e as T;
		}
		return AddEffect<T>(name);
	}

	public void RemoveEffect(PlotEffect effect) {
		effects.Remove(effect);
		if (effect == number) number = null;
		if (effect == hilight) hilight = null;
		if (effect == clickHilight) clickHilight = null;
	}

	// One fading hilight for hovering and a brighter one for clicks; repeated calls restart them.
	public void Hilight() {
		hilight = Flash(hilight, new Color(.5f, .5f, .5f, 1));
	}

	public void ClickHilight() {
		clickHilight = Flash(clickHilight, Color.white);
	}

	HilightEffect Flash(HilightEffect h, Color c) {
		if (h == null) {
			h = AddEffect<HilightEffect>(hilightEffect);
			h.SetColors(c);
		}
		h.Init();
		return h;
	}

	public void SpawnHole() {
		AddUniqueEffect<PlotEffect>(spawnHoleEffect);
	}

	// The tile: a PlotEffect on the PlotMaster named after the revealed state, or a BorderPlotEffect
	// while blocked. tilesGenerated counts the plots that have a walkable tile.
	void UpdateTile() {
		if (tile != null && (tile is BorderPlotEffect) != isBlocked) {
			tile.Remove();
			tile = null;
			if (isBlocked) Statistics.Decrement(IntStat.tilesGenerated);
		}
		if (tile == null) {
			tile = isBlocked ? new BorderPlotEffect() : new PlotEffect(master);
			tile.position = position;
			if (!isBlocked) Statistics.Increment(IntStat.tilesGenerated);
		}
		tile.Name = isBlocked ? boundsTile : (isRevealed ? revealedTile : hiddenTile);
		tile.Init();
	}
}
