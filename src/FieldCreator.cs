/*
 * Sets up and queries a grid of plots kept in the FieldGraphNode quadtree, along with the path
 * chunks, zombie spawns and reveal logic built on that grid. Initialize must run first. It builds
 * the neighbour offsets, the reveal rules, the materials and a fresh quadtree root, and only then
 * allows Update to act. Every plot lookup goes through GetPlot, with world x and z used as grid x
 * and y. Stepping on a plot can lead to RadiusReveal, which uses GetNearbyNodes and revealRules to
 * decide which neighbours become visible.
 */
using System.Collections.Generic;
using UnityEngine;
public class FieldCreator : MonoBehaviour {

	[System.NonSerialized] public Material groundMaterial;
	[System.NonSerialized] public Material borderMaterial;
	[System.NonSerialized] public Material boundsMaterial;

    public PathChunk chunkRef;
	protected List<PathChunk> chunks;

    private Vector2[] nearbyOffsets;

	private bool zombiesSpawned = false;

    public GroundRules revealRules;

	///////// INIT
	private bool initialized = false;

	public virtual void Initialize () {
        // The eight neighbour offsets run in row order from (-1, -1) to (1, 1), and GetNearbyNodes
        // returns plots in this same order.
        nearbyOffsets = new Vector2[8] {
                new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1),
                new Vector2(-1, 0), new Vector2(1, 0),
                new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1)
            };

        // These costs feed Plot.Traversible(revealRules). RevealNearbyNodes and the mine placer's
        // scanner both use it to tell passable plots from obstructed ones.
        revealRules = gameObject.AddComponent<GroundRules>();
        revealRules.mineCost = 1;
        revealRules.obstacleCost = -1;
        revealRules.flagCost = 1;
        revealRules.powerupCost = -1;
        revealRules.Awake();

        if (GameSettings.g == null) {
            Debug.LogError("WE have no GAme SEttings!");
        }
        if (GameSettings.g.level == null) {
            Debug.LogError("WE HAVE NO LEVEL SEEETTTTINGS!");
        }

        if (Level.GetLevelElements() == null) {
            Debug.LogError("ELEMENTEESSSSS!!!");
        }

        // Material time!
        groundMaterial = new Material(Shader.Find("Sprite/Solid Sprite"));
        groundMaterial.mainTexture = Level.GetLevelElements().groundTexture; 

        borderMaterial = new Material(Shader.Find("Sprite/Solid Sprite"));
        borderMaterial.mainTexture = Level.GetLevelElements().borderTexture;
        
        boundsMaterial = new Material(Shader.Find("Sprite/Ground Sprite"));
        boundsMaterial.mainTexture = Level.GetLevelElements().boundsTexture;

        Camera.mainCamera.backgroundColor = Level.GetLevelElements().cameraBackground;

        // Begin the Root of the field
        FieldGraphNode.SetRoot(new FieldGraphNode(2, 0.5f, 0.5f));
        chunks = new List<PathChunk>();

        // This flag gates Update, so the cheat key does nothing before Initialize has run.
        initialized = true;

        // Set up our collider
        BoxCollider coll = this.collider as BoxCollider;
        // The box spans y from -1 to 0, so its top face lies on the ground plane, and it covers
        // 1000 by 1000 units in x and z around the object.
        coll.center = new Vector3(0, -0.5f, 0);
        coll.size = new Vector3(1000, 1, 1000);

        gameObject.layer = 10;
    }

    void Update () {
        if (!initialized) {
            return;
        }

        // Cheat shortcut that tries to activate the best zombie den with a difficulty cap of 100.
        if (Level.CHEATS && Input.GetKeyDown(KeyCode.P)) {
            SpawnZombie(100f);
        }
    }

    // Get the nearest PathChunk given a global position
    public PathChunk GetNearestChunk (Vector3 position) {
        // Returns the first chunk in list order whose rect holds (x, z), ignoring height, or null
        // when none does.
        foreach (PathChunk chunk in chunks) {
            if (chunk.boundingRect.Contains(new Vector2(position.x, position.z))) {
                return chunk;
            }
        }
        return null;
    }

    public PathChunk GetForwardChunk (PathChunk chunk) {

        // IndexOf gives -1 for a chunk not in the list, so such a chunk yields chunks[0] whenever
        // the list is non-empty. The last chunk yields null.
        int index = chunks.IndexOf(chunk) + 1;
        if (index < chunks.Count) {
            return chunks[index];
        }

        return null;
    }

    /// <summary>
    /// Activates the zombie den with the highest spawn score, if that score is positive.
    /// </summary>
    public bool SpawnZombie (float maxDifficulty) {

        // Sorting by SpawnScore in descending order puts the best den at index 0. The list must
        // hold at least one den, and a top score of zero or less activates nothing.
        List<ZombieDen> zombieDens = Level.AllZombieDens();
        zombieDens.Sort((a, b) => {
            return b.SpawnScore().CompareTo(a.SpawnScore());
        });

        if (zombieDens[0].SpawnScore() > 0) {
            zombieDens[0].Activate(maxDifficulty);
            return true;
        }

        return false;
    }

	public void SpawnRearZombies (ZombieTrigger trigger) {
		if (!zombiesSpawned) {
			// Find a chunk behind the player to place the zombies on.
			PathChunk chunk = chunks[chunks.Count - 1];
			float EXCLUSION_ZONE = 8;
			// Walks from the last chunk back toward the first and stops at the first chunk lying
			// wholly more than 8 units behind the player in z. For example, with the player at z =
			// 20, a chunk whose yMax is 11 qualifies because 11 < 12. If none qualifies, the loop
			// ends on chunks[0], so chunks must not be empty.
			for (int i = chunks.Count - 1; i >= 0; i--) {
				chunk = chunks[i];

				if ( chunk.boundingRect.yMax < Level.Player().transform.position.z - EXCLUSION_ZONE) {
					break;
				}
			}

			chunk.AddZombies(8);

			// Once this is set, later triggers do nothing, so rear zombies spawn at most once per
			// FieldCreator.
			zombiesSpawned = true;

			StartCoroutine(Level.HilightZombiesCoroutine(trigger, chunk));
		}
	}

    // REVEALZ
    public Plot StepOnNearestPlot (Character character) {
        return StepOnNearestPlot(character, false);
    }

    public Plot StepOnNearestPlot (Character character, bool reveal) {
        // NearestPlot returns the plot whose quadtree leaf holds the point. The character only
        // steps on it if it lies within 0.4 units horizontally. For example, an offset of (0.3,
        // 0.3) has a squared length of 0.18, above 0.16, so the result is null.
        Plot plot = NearestPlot(character.transform.position);
        Vector3 d = plot.position - character.transform.position;
        d.y = 0;
        float STEP_TOLLERANCE = 0.4f;
        if (d.sqrMagnitude > STEP_TOLLERANCE * STEP_TOLLERANCE) {
            return null;
        }

        StepOnPlot(plot, character, reveal);

        return plot;
    }

    public void StepOnPlot (Plot plot, Character character, bool reveal) {
        plot.StepOn(character);

        if (reveal) {
            RadiusReveal(plot);
        }
    }

    public void RadiusReveal (Plot plot) {

        // Reveals all eight neighbours when the plot has no adjacent mines, and otherwise only
        // those that revealRules makes non-traversible.
        plot.Reveal();

        // We know the plot has to be revealed if this function was called.
        RevealNearbyNodes(plot.X, plot.Y, !(plot.NearbyMines == 0));
        
        // Extends the reveal one ring further through the four orthogonal neighbours that are
        // already revealed. A free zero-mine neighbour reveals all its neighbours, and a blocked
        // one reveals only its obstructed neighbours. Nothing recurses past this ring.
        Vector2[] checks = new Vector2[4] {
                            new Vector2 (-1, 0), new Vector2 (1, 0), new Vector2 (0, -1), new Vector2 (0, 1) };
        foreach (Vector2 direction in checks) {
            Plot p = Level.Field().GetPlot(plot.X + direction.x, plot.Y + direction.y);
            if (p == null || !p.isRevealed) {
                continue;
            }

            if (!p.isBlocked && p.NearbyMines == 0) {
                // NearbyMines is 0 on this branch, so the flag is false and all eight neighbours
                // are revealed.
                RevealNearbyNodes(p.X, p.Y, !(p.NearbyMines == 0));
            } else if (p.isBlocked) {
                RevealNearbyNodes(p.X, p.Y, true);
            }
        }


    }

    public Plot NearestPlot (Vector3 position) {
        return GetPlot(position.x, position.z);
    }

    /// <summary>
    /// Drops height, so world x and z become grid x and y.
    /// </summary>
    public Vector2 GlobalToGrid (Vector3 glob) {
        return new Vector2(glob.x, glob.z);
    }

    public void ClearFeatures (Plot p) {
        p.SetGroundComponent(null, false);
        p.SetSurfaceComponent(null, false);
        // Removing a mine changes the counts of the surrounding plots, so each neighbour
        // recomputes its count. The count of p itself is left as it is.
        foreach (Plot r in GetNearbyNodes(p.X, p.Y)) {
            r.UpdateNearbyMines();
        }
    }


    public void RevealNearbyNodes (float x, float y, bool obstructedOnly) {
        foreach (Plot p in GetNearbyNodes(x, y)) {
            // When obstructedOnly is true, only plots that Traversible rejects are revealed.
            if (!obstructedOnly || !p.Traversible(revealRules)) {
                p.Reveal();
            }
        }
    }

    public List<Plot> GetNearbyNodes (float x, float y) {
        List<Plot> nearby = new List<Plot>();
        foreach (Vector2 o in nearbyOffsets) {
            float nx = x + o.x;
            float ny = y + o.y;
            // GetPlot can grow the quadtree root when (nx, ny) lies outside it. Positions with no
            // plot are skipped, so fewer than eight plots can come back.
            Plot p = GetPlot(nx, ny);
            if (p != null) {
                nearby.Add(p);
            }
        }
        return nearby;
    }

    public Plot GetPlot (float x, float y) {
        return FieldGraphNode.Root().GetNode(x, y);
    }
}
