/*
 * Static helpers that create plots in the FieldGraphNode quadtree and decorate them. GenRect and
 * GenStrip place plots at unit steps, and the small helpers put a component or a zombie on one
 * random plot from a list. MinePlots adds mines one at a time in shuffled order. It keeps each
 * mine only if a PlotScanner search, using mine counts alone, can still deduce a way from the
 * start plot to the end plot, and removes the mine otherwise. PlotScanner lists every mine layout
 * around a plot that fits its count, and commits cells only when exactly one layout fits.
 */
using System.Collections.Generic;
using UnityEngine; // for rect

public class FieldGenerator {

    public static void GenRect(Rect area, Plot plotRef) {
        
        // Both axes are half-open: a rect at (0, 0) with size (3, 2) yields plots at x 0..2 and y
        // 0..1. Passing onlyIfEmpty as true keeps any plot already stored at a position.
        for (float py = area.yMin; py < area.yMax; py += 1) {
            for (float px = area.xMin; px < area.xMax; px += 1) {
                Plot p = new Plot();
                FieldGraphNode.Root().AddNode(px, py, p, true);
            }
        }
    }
    
    public static List<Plot> GenStrip(float startX, float endX, float y,  Plot plotRef) {
        
        List<Plot> plots = new List<Plot>();
        // Covers two extra cells past each end. For example, with startX 0 and endX 4, px runs
        // from -2 to 6. Cells -2, -1, 0, 4, 5 and 6 are blocked, and tall doodads may go on -2,
        // -1, 0, 5 and 6. Cells 1, 2 and 3 may get tiny doodads, while 4 is blocked but gets no
        // doodad.
        for (float px = (startX - 2); px <= (endX + 2); px += 1) {
            Plot p = new Plot();
            FieldGraphNode.Root().AddNode(px, y, p, true);
            plots.Add(p);
            if (px <= startX || px >= endX) {
                p.Block();
            }
            if (px <= startX || px >= (endX + 1)) {
                // Each eligible plot gets a doodad with probability doodadDensity, so a density of
                // 0.1 decorates about one plot in ten.
                if (Random.value < GameSettings.l.doodadDensity) {
                    p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tall));
                }
            }
            else if (px > startX && (px < endX)) { // Only on the inner block
                float density = GameSettings.l.doodadDensity;
                if (Random.value < density) {
                    p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tiny));
                }
            }
        }

        return plots;
    }

    public static void GroundComponentPlots (List<Plot> plots, GroundComponent prefab) {
        // The plot is chosen uniformly, and the list must not be empty.
        RandomPlot(plots).SetGroundComponent(prefab, false);
    }
    
    public static void SurfaceComponentPlots (List<Plot> plots, SurfaceComponent prefab) {
        RandomPlot(plots).SetSurfaceComponent(prefab, false);
    }
    
    public static void ZombiePlots (List<Plot> plots, Zombie zomb) {
        zomb.transform.position = RandomPlot(plots).position;
    }
    
    private static Plot RandomPlot (List<Plot> plots) {
        // Unity's integer Random.Range excludes the upper bound, so every index from 0 to Count -
        // 1 is possible.
        return plots[Random.Range(0, plots.Count)];
    }


    /// <summary>
    /// Takes a list of plots and adds mines to it.
    /// A mine is only kept if the way from the start plot to the end plot can still be deduced.
    /// </summary>
    public static void MinePlots (List<Plot> plots, int minesToPlace, Plot startPlot, Plot endPlot) {
        // We have to shuffle the plots
        plots = ShufflePlots(plots);

        // Counts only the mines that survive the path check.
        int minesPlaced = 0;
        int nchecks = 0;

        // Each candidate gets a fresh scanner map, and mines kept earlier are already in the field
        // while later candidates are checked.
        foreach (Plot op in plots) {
            if (minesPlaced >= minesToPlace) {
                break;
            }

            Plot minePlot = op;

            nchecks++;

            // Skip plots that are blocked or already hold a mine.
            if (minePlot.isBlocked) {
                continue;
            }
            if (minePlot.GetGroundComponent<Mine>() != null) { 
                continue;
            }
            
            // Add a mine at that plot, but don't place it directly.
            minePlot.SetGroundComponent(minePlot.master.minePrefab, false);

            // Initialize the Scanner Dictionary
            Dictionary<Plot, PlotScanner> scanners = new Dictionary<Plot, PlotScanner>();
            // The search begins with only the start plot known to be safe.
            PlotScanner state = new PlotScanner(startPlot);
            state.state = PlotScanner.State.Explored;
            scanners.Add(startPlot, state);

            bool blockedWayToEnd = false;
            // Best-first search. It scans the current scanner, then moves to the dirty scanner
            // nearest endPlot by squared distance. The search succeeds once the current scanner
            // sits on endPlot, and fails when no dirty scanner is left, meaning deduction is
            // stuck.
            while (state.p != endPlot) {
                // Scan around the most recently added PlotScanner
                state.Scan(scanners);

                // Iterate through the dirty ones and find which one should be updated next
                float lowestScore = 100000000;
                PlotScanner candidate = null;
                foreach (KeyValuePair<Plot, PlotScanner> before in scanners) {

                    if (!before.Value.dirty) {
                        continue;
                    }

                    Vector2 score = new Vector2(endPlot.X, endPlot.Y) - new Vector2(before.Value.p.X, before.Value.p.Y);
                    if (score.sqrMagnitude < lowestScore) {
                        lowestScore = score.sqrMagnitude;
                        candidate = before.Value;
                    }
                }

                // assign the new candidate and continue or break.
                if (candidate == null) {
                    blockedWayToEnd = true;
                    break;
                }
                state = candidate;
            }

            // The test mine is taken off again and the next shuffled plot is tried.
            if (blockedWayToEnd) {
                minePlot.SetGroundComponent(null, false);
                continue;
            }

            // If we get here, we have plotted a mine!
            minesPlaced++;
            
            // Now that the mine is kept, refresh the count on the mine plot and on its eight
            // neighbours.
            minePlot.UpdateNearbyMines();
            foreach (Plot nb in Level.Field().GetNearbyNodes(minePlot.X, minePlot.Y)) {
                nb.UpdateNearbyMines();
            }
        }

        // Records how many mines were actually placed, which can be fewer than minesToPlace.
        Statistics.Add(IntStat.minesGenerated, minesPlaced);
    }

    public static List<Plot> ShufflePlots (List<Plot> plots) {
        // Works on a copy, so the caller's list is unchanged. Picking and removing a random index
        // until the copy is empty gives a uniform random order, at quadratic cost because of
        // RemoveAt.
        plots = new List<Plot>(plots);
        List<Plot> retList = new List<Plot>();
        while (plots.Count > 0) {
            int ind = Random.Range(0, plots.Count);
            retList.Add(plots[ind]);
            plots.RemoveAt(ind);
        }
        return retList;
    }

    /// <summary>
    /// Holds what one MinePlots search has deduced about a single plot.
    /// </summary>
    public class PlotScanner {
        /// <summary>
        /// Explored is a plot known to be safe and Mine a known mine. MMine and MSafe are the trial
        /// mine or safe choice inside one candidate layout. Unexplored is an unknown passable plot,
        /// and Invalid is a missing or non-traversible plot.
        /// </summary>
        public enum State { Explored, Mine, MMine, MSafe, Unexplored, Invalid }
        /// <summary>
        /// ambiguous stays true until a scan of this plot finds exactly one layout. dirty marks
        /// scanners the search may still pick and scan.
        /// </summary>
        public bool ambiguous = true;
        public bool dirty = true;
        private Vector2 [] nearbyOffsets;

        /// <summary>
        /// Filled by CalculateConfigurations, with each entry an 8-state array in nearbyOffsets
        /// order.
        /// </summary>
        public List<State[]> possibleConfigurations = new List<State[]>();
        public Plot p;
        public State state;

        public PlotScanner (Plot p) {
            this.p = p;
            nearbyOffsets = new Vector2[8] {
                                    new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1),
                                    new Vector2(-1, 0), new Vector2(1, 0),
                                    new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1)
                                };
            possibleConfigurations = new List<State[]>();
        }

        public void Scan (Dictionary<Plot, PlotScanner> scanners) {
            Plot[] nearby = new Plot[8];
            Dictionary<Plot, int> dirs = new Dictionary<Plot, int>();
            for (int i = 0; i < 8; i++) {                
                float nx = p.X + nearbyOffsets[i].x;
                float ny = p.Y + nearbyOffsets[i].y;
                Plot np = Level.Field().GetPlot(nx, ny);
                nearby[i] = np;
                if (np != null) {
                    dirs.Add(np, i);
                }
            }

            // Known states come from existing scanners. An unscanned neighbour counts as
            // Unexplored if traversible and as Invalid otherwise, so Invalid cells are never tried
            // as mine spots.
            State[] configuration = new State[8];
            for (int i = 0; i < 8; i++) {
                if (nearby[i] == null) {
                    configuration[i] = State.Invalid;
                    continue;
                }
                // If the plot has been scanned, update it now.
                if (scanners.ContainsKey(nearby[i])) {
                    configuration[i] = scanners[nearby[i]].state;
                }
                else if (nearby[i].Traversible(Level.Field().revealRules)) {
                    configuration[i] = State.Unexplored; 
                }
                else {
                    configuration[i] = State.Invalid;
                }
            }


            possibleConfigurations = new List<State[]>();
            // For example, NearbyMines 1 with two Unexplored neighbours and the rest known safe
            // gives two layouts, so nothing is committed. With NearbyMines 0, only the all-safe
            // layout fits, and both neighbours become Explored.
            CalculateConfigurations(0, p.NearbyMines, configuration);
            if (possibleConfigurations.Count == 1) {
                ambiguous = false;
                for (int i = 0; i < 8; i++) {
                    // MSafe neighbours become new Explored scanners, dirty by default so the
                    // search can reach them, and MMine neighbours become Mine scanners that are
                    // never scanned. Explored neighbours that are still ambiguous are marked dirty
                    // again, so they get rescanned with the new knowledge.
                    if (possibleConfigurations[0][i] == State.MSafe) {
                        possibleConfigurations[0][i] = State.Explored;
                        PlotScanner ns = new PlotScanner(nearby[i]);
                        ns.state = State.Explored;
                        scanners.Add(nearby[i], ns);
                    }
                    else if (possibleConfigurations[0][i] == State.MMine) {
                        possibleConfigurations[0][i] = State.Mine;
                        PlotScanner ns = new PlotScanner(nearby[i]);
                        ns.state = State.Mine;
                        ns.ambiguous = false;
                        ns.dirty = false;
                        scanners.Add(nearby[i], ns);
                    }
                    else if (possibleConfigurations[0][i] == State.Explored) {
                        if (scanners[nearby[i]].ambiguous) {
                            scanners[nearby[i]].dirty = true;
                        }
                    }
                }
            }

            // Cleared even when zero or several layouts fit, so this scanner is scanned again only
            // if a neighbour's scan marks it dirty.
            dirty = false;
        }

        /// <summary>
        /// Depth-first enumeration. Known Mine cells passed on the way reduce minesLeft, and
        /// non-Unexplored cells are skipped. At the first Unexplored cell the method branches into
        /// a mine choice (only while mines remain) and a safe choice, each continuing on a clone
        /// from the next index, and then it ends its own loop. A layout is kept when index 7 is
        /// reached with minesLeft at exactly 0.
        /// </summary>
        private void CalculateConfigurations (int startNode, int minesLeft, State[] current) {

            for (int n = startNode; n < 8; n++) {
                if (current[n] == State.Mine) {
                    minesLeft--;
                }
                if (current[n] != State.Unexplored) {
                    if (n == 7) {
                        if (minesLeft == 0) {
                            // Reached only when no Unexplored cell remains in this call, and the
                            // array is stored without being copied.
                            possibleConfigurations.Add(current);
                        }
                    }
                    continue;
                }

                if (minesLeft > 0) {
                    // CASE A : We put a mine here.
                    current[n] = State.MMine;

                    if (n < 7) {
                        // Recur
                        CalculateConfigurations(n + 1, minesLeft - 1, (State[])current.Clone());
                    }
                    else {
                        // Confirm
                        if (minesLeft - 1 == 0) {
                            possibleConfigurations.Add((State[])current.Clone());
                        }
                    }
                }


                // CASE B : We don't put a mine here.
                current[n] = State.MSafe;

                if (n < 7) {
                    // Recur
                    CalculateConfigurations(n + 1, minesLeft, (State[])current.Clone());
                }
                else {
                    // Confirm
                    if (minesLeft == 0) {
                        possibleConfigurations.Add((State[])current.Clone());
                    }
                }

                // The recursive calls handle the remaining nodes.
                break;
            }
        }


        /// <summary>
        /// Debug view that draws every candidate layout as nested squares sized by state, so
        /// overlapping layouts stay distinguishable. The scanner's own plot is framed twice in
        /// yellow.
        /// </summary>
        public void Draw () {
            foreach (State[] pc in possibleConfigurations) {
                for (int i = 0; i < 8; i++) {
                    float nx = p.X + nearbyOffsets[i].x;
                    float ny = p.Y + nearbyOffsets[i].y;

                    switch (pc[i]) {
                        case State.Mine:
                            DrawRect(new Rect(nx - 0.25f, ny - 0.25f, 0.5f, 0.5f), Color.red);
                            break;
                        case State.MMine:
                            DrawRect(new Rect(nx - 0.20f, ny - 0.20f, 0.4f, 0.4f), Color.magenta);
                            break;
                        case State.MSafe:
                            DrawRect(new Rect(nx - 0.30f, ny - 0.30f, 0.6f, 0.6f), Color.green);
                            break;
                        case State.Explored:
                            DrawRect(new Rect(nx - 0.35f, ny - 0.35f, 0.7f, 0.7f), Color.grey);
                            break;
                        case State.Invalid:
                            DrawRect(new Rect(nx - 0.35f, ny - 0.35f, 0.7f, 0.7f), Color.black);
                            break;
                        case State.Unexplored:
                            DrawRect(new Rect(nx - 0.15f, ny - 0.15f, 0.3f, 0.3f), Color.blue);
                            break;
                    }
                }
            }
            DrawRect(new Rect(p.X - 0.45f, p.Y - 0.45f, 0.9f, 0.9f), Color.yellow);
            DrawRect(new Rect(p.X - 0.40f, p.Y - 0.40f, 0.8f, 0.8f), Color.yellow);
        }

        private void DrawRect (Rect r, Color c) {
            // Grid y maps to world z, and the lines are drawn at height 0.55.
            Debug.DrawLine(new Vector3(r.xMin, 0.55f, r.yMin), new Vector3(r.xMin, 0.55f, r.yMax), c);
            Debug.DrawLine(new Vector3(r.xMin, 0.55f, r.yMax), new Vector3(r.xMax, 0.55f, r.yMax), c);
            Debug.DrawLine(new Vector3(r.xMin, 0.55f, r.yMin), new Vector3(r.xMax, 0.55f, r.yMin), c);
            Debug.DrawLine(new Vector3(r.xMax, 0.55f, r.yMin), new Vector3(r.xMax, 0.55f, r.yMax), c);
        }
    }

}
