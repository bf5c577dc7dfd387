/*
 * Builds one stretch of a grid level as a set of Plot cells, then fills it with content. A chunk
 * is described by edge anchors and by the span of the opening on each side. Edge anchors are the
 * fixed y of its north or south row and the fixed x of its west or east column, with int.MinValue
 * meaning unset. Init, InitStartcap, SetEntrance and SetAnchor fill these in before Create, which
 * derives the missing openings and a generation rectangle, grows a row span and a column span
 * across it that drift from one opening onto the opposite one, claims every cell inside both, and
 * walls the shape in with blocked border plots; ProcessCustomChunk instead stamps a fixed 2D
 * doodad table at an offset. Every claimed plot goes into ownedPlots and boundingRect is computed
 * from that list, which the Add* methods for mines, powerups, blockers, fences, spawners, zombies
 * and the start and end markers all rely on. Powerup placement carries a fractional remainder in a
 * static field shared by all chunks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathChunk : MonoBehaviour {
    /// <summary>
    /// AddPowerups places this prefab once for each whole unit in powerupBuildup.
    /// </summary>
    public PowerupSpinner powerupSpinnerPrefab;    
    public LandminePowerup landminePowerupReference;
    public LurePowerup lurePowerupReference;
    public ShotgunPowerup shotgunPowerupReference;
    public InvinciblePowerup invinciblePowerupReference;
    public RevealerPowerup revealerPowerupReference;
    public HealthpackPowerup healthpackPowerupReference;
    public DiscoveryZombieSpawner discoverySpawner;
    public ImmediateZombieSpawner immediateSpawner;
    /// <summary>
    /// AddSpawners puts three of these dens on empty, safe owned plots.
    /// </summary>
    public ZombieDen zombieDenPrefab;
    /// <summary>
    /// AddZombieTrigger places this as a ground component on one empty owned plot.
    /// </summary>
    public ZombieTrigger zombieTrigger;
    /// <summary>
    /// AddZombies picks one entry at random for each zombie and instantiates a copy, so the array
    /// needs at least one element.
    /// </summary>
    public Zombie[] zombieReferences;
    /// <summary>
    /// Placed by AddEnd as the surface component of the plot nearest the middle of generateBounds.
    /// </summary>
    public HomeBase objectiveReference;
    /// <summary>
    /// Placed by AddStart on the plot nearest the middle of generateBounds.
    /// </summary>
    public PlayerSpawner playerSpawnerReference;
    public enum Direction { North, South, East, West };
    public float zombieDensity, zombieDifficulty;
    public int instantZombies;
    public bool hasBeenEntered;
    public List<Dialogue.Definition> dialogue;
    public int awardedItemAmount;
    public Inventory.Item awardedItem = Inventory.Item.None;

    /// <summary>
    /// Side the chunk is entered from, set by SetEntrance; AddMines and AddFences read it to pick
    /// the entrance edge and the fence orientation, and AddMines excludes it when choosing the exit
    /// edge.
    /// </summary>
    private Direction entrance;
    /// <summary>
    /// Edge coordinates: anchorN and anchorS are the y of the top and bottom rows, anchorW and
    /// anchorE the x of the left and right columns. int.MinValue marks a side as not fixed, and
    /// Generate, the bounds helpers and GenerateRows and GenerateColumns all branch on that
    /// sentinel.
    /// </summary>
    private int anchorN = int.MinValue;
    private int anchorS = int.MinValue;
    private int anchorW = int.MinValue;
    private int anchorE = int.MinValue;
    /// <summary>
    /// Inclusive x span of the opening on the north edge, then the south edge; the y spans for west
    /// and east follow. NonSerialized keeps Unity from saving inspector values for these public
    /// fields, so each instance starts at the int.MinValue unset sentinel.
    /// </summary>
    [System.NonSerialized]
    public int xMinN = int.MinValue, xMaxN = int.MinValue;
    [System.NonSerialized]
    public int xMinS = int.MinValue, xMaxS = int.MinValue;
    [System.NonSerialized]
    public int yMinW = int.MinValue, yMaxW = int.MinValue;
    [System.NonSerialized]
    public int yMinE = int.MinValue, yMaxE = int.MinValue;
    /// <summary>
    /// Allowed span of a row or column in cells; Init sets them to width minus and plus variation,
    /// so width 5 with variation 1 gives 4..6.
    /// </summary>
    private float widthMin, widthMax;
    /// <summary>
    /// Distance from an anchored edge to the opposite openings, used by GenerateHorizontalEndpoints
    /// and GenerateVerticalEndpoints.
    /// </summary>
    private float length;
    /// <summary>
    /// Grid rectangle being filled. Its width and height are the cell counts minus one, which is
    /// why the row and column loops run with &lt;=.
    /// </summary>
    private Rect generateBounds;
    /// <summary>
    /// Plots this chunk claimed through GetPlotForPosition; border walls from AddBlockedPlot are
    /// not added. The bounding rect and all mine, powerup, blocker and spawner placement work from
    /// this list.
    /// </summary>
    private List<Plot> ownedPlots;
    /// <summary>
    /// Smallest rectangle around ownedPlots, set by CalculateBoundingRect.
    /// </summary>
    public Rect boundingRect;
    /// <summary>
    /// Fractional powerup count carried between calls to AddPowerups; being static it is shared by
    /// every chunk, and nothing in this class resets it.
    /// </summary>
    private static float powerupBuildup = 0f;
    
    /// <summary>
    /// Per-row x spans and per-column y spans from GenerateRows and GenerateColumns; index 0 is the
    /// bottom row and the leftmost column of generateBounds. FenceRows and FenceColumns read them
    /// again later.
    /// </summary>
    private List<Row> rows;
    private List<Column> columns;
    public bool showDebugLines = false, showOwnedPlots = false;


    /// <summary>
    /// Builds the chunk from the anchors and openings set beforehand by Init or InitStartcap and
    /// any SetAnchor calls. ownedPlots is replaced before Generate because GetPlotForPosition
    /// appends to it.
    /// </summary>
    public void Create() {
        ownedPlots = new List<Plot>();
        Generate();
        // Generate can update mins and maxes so bounding rect has to generate after
        CalculateBoundingRect();
    }

    /// <summary>
    /// Prepares a chunk with no real entrance: it gives the named side a three-cell opening from -1
    /// to 1 but fixes no anchor and leaves the entrance field as it was. The endpoint generators in
    /// Generate can then derive the opposite opening from this one.
    /// </summary>
    public void InitStartcap(Direction pseudoEntrance, int length, int width, int variation) {
        if (pseudoEntrance == Direction.South) {
            xMinS = -1;
            xMaxS = 1;
        } else if (pseudoEntrance == Direction.North) {
            xMinN = -1;
            xMaxN = 1;
        } else if (pseudoEntrance == Direction.West) {
            yMinW = -1;
            yMaxW = 1;
        } else if (pseudoEntrance == Direction.East) {
            yMinE = -1;
            yMaxE = 1;
        }
        widthMin = width - variation;
        widthMax = width + variation;
        this.length = length;
    }

    /// <summary>
    /// Prepares a chunk entered from the given side: entrancePosition becomes that side's anchor
    /// and entranceMin..entranceMax its opening unless one is already set, width and variation give
    /// the span range, and length is how far the opposite openings sit from the anchored edge.
    /// </summary>
    public void Init(Direction entrance, int entranceMin, int entranceMax, int entrancePosition, int length, int width, int variation) {
        SetEntrance(entrance, entrancePosition, entranceMin, entranceMax);

        widthMin = width - variation;
        widthMax = width + variation;
        this.length = length;
    }

    /// <summary>
    /// Builds the chunk from a fixed table in place of Generate. def.data is indexed [row, column]
    /// with row 0 at the top, so cell (r, c) lands at x = offsetX + c and y = offsetY + rows - 1 -
    /// r. Entrance and exit offsets in the definition are relative to the table and are shifted by
    /// the offset here.
    /// </summary>
    public void ProcessCustomChunk(CustomChunk def, int offsetX, int offsetY) {
        Debug.Log("Processing custom chunk");
        // Width and height are cell counts minus one, matching Generate's convention; a table of 5
        // rows by 7 columns at offset (10, 20) gives Rect(10, 20, 6, 4).
        generateBounds = new Rect(offsetX, offsetY, def.data.GetLength(1)-1, def.data.GetLength(0)-1);

        int anchor = 0;
        int entranceMin = 0;
        int entranceMax = 0;
        // The entrance anchor is the edge coordinate on that side and the opening runs along the
        // edge: with the 5 by 7 table at (10, 20) a north entrance anchors y = 24 and an east one
        // x = 16, and a south opening of 2..4 becomes x = 12..14.
        if (def.entranceSide == Direction.South) {
            anchor = offsetY;
            entranceMin = def.entranceMin + offsetX;
            entranceMax = def.entranceMax + offsetX;
        } else if (def.entranceSide == Direction.North) {
            anchor = offsetY + def.data.GetLength(0) - 1;
            entranceMin = def.entranceMin + offsetX;
            entranceMax = def.entranceMax + offsetX;
        } else if (def.entranceSide == Direction.West) {
            anchor = offsetX;
            entranceMin = def.entranceMin + offsetY;
            entranceMax = def.entranceMax + offsetY;
        } else if (def.entranceSide == Direction.East) {
            anchor = offsetX + def.data.GetLength(1) - 1;
            entranceMin = def.entranceMin + offsetY;
            entranceMax = def.entranceMax + offsetY;
        }
        SetEntrance(def.entranceSide, anchor, entranceMin, entranceMax);

        // The exit side is anchored the same way, but its opening is written directly, replacing
        // any ends that the earlier anchor calls had set.
        if (def.exitSide == Direction.South) {
            SetAnchor(def.exitSide, offsetY);
            xMinS = offsetX + def.exitMin;
            xMaxS = offsetX + def.exitMax;
        } else if (def.exitSide == Direction.West) {
            SetAnchor(def.exitSide, offsetX);
            yMinW = offsetY + def.exitMin;
            yMaxW = offsetY + def.exitMax;
        } else if (def.exitSide == Direction.North) {
            SetAnchor(def.exitSide, offsetY + (def.data.GetLength(0)-1));
            xMinN = offsetX + def.exitMin;
            xMaxN = offsetX + def.exitMax;
        } else if (def.exitSide == Direction.East) {
            SetAnchor(def.exitSide, offsetX + (def.data.GetLength(1)-1));
            yMinE = offsetY + def.exitMin;
            yMaxE = offsetY + def.exitMax;
        }

        // Negative cells are left untouched and any other value becomes the doodad of a claimed
        // plot. Positions already held by an unblocked plot are skipped, since GetPlotForPosition
        // returns null for them.
        ownedPlots = new List<Plot>();
        for (int r = 0; r < def.data.GetLength(0); r++) {
            for (int c = 0; c < def.data.GetLength(1); c++) {
                if (def.data[r,c] < 0) {
                    continue;
                }
                int x = offsetX+c;
                int y = offsetY + (def.data.GetLength(0)-1-r);
                Plot plot = GetPlotForPosition(x, y);
                if (plot == null) {
                    continue;
                }
                plot.AddDoodad(def.data[r, c]);
            }
        }
        CapEnds();
        // Borders are added once the whole table is placed so walls only fill positions no plot
        // occupies; the bounding rect then reflects the claimed cells.
        AddBordersForAllTiles();
        CalculateBoundingRect();
    }

    /// <summary>
    /// Claims the grid cell at (x, y) for this chunk. An empty position gets a new Plot added to
    /// the field graph; a position holding a blocked plot, such as a border wall from
    /// AddBlockedPlot, is wiped and reused; an unblocked plot already there is left alone and null
    /// is returned. Claimed plots are appended to ownedPlots, so that list must exist first.
    /// </summary>
    private Plot GetPlotForPosition(int x, int y) {
        Plot plot = Level.Field().GetPlot(x, y);
        if (plot == null) {
            plot = new Plot();
            FieldGraphNode.Root().AddNode(x, y, plot, true);
            ownedPlots.Add(plot);
        } else if (plot.isBlocked) {
            plot.WipeClean();
            ownedPlots.Add(plot);
        } else {
            return null;
        }
        return plot;
    }

    /// <summary>
    /// Fixing the north row also caps the top of the west and east openings at that row, which
    /// GenerateColumns then uses as the endY its last column must reach. AnchorS, AnchorW and
    /// AnchorE do the same for their edges.
    /// </summary>
    public void AnchorN(int y) {
        anchorN = y;
        yMaxE = y;
        yMaxW = y;
    }

    public void AnchorS(int y) {
        anchorS = y;
        yMinE = y;
        yMinW = y;
    }

    public void AnchorW(int x) {
        anchorW = x;
        xMinN = x;
        xMinS = x;
    }

    public void AnchorE(int x) {
        anchorE = x;
        xMaxN = x;
        xMaxS = x;
    }

    /// <summary>
    /// Overrides the span range set by Init; the same range applies to rows and to columns.
    /// </summary>
    public void WidthRange(float min, float max) {
        widthMin = min;
        widthMax = max;
    }

    public void HeightRange(float min, float max) {

    }

    // Generating parallel-tiled terrain means guiding two y's between two x's.
    // In order to do that, we need to have three out of four endpoints.
    private void Generate() {
        // Start from a zero-size rectangle at the origin: the endpoint generators below see a
        // width and height of zero, and the bounds helpers set edges on top of it.
        generateBounds = new Rect(0, 0, 0, 0);

        if (anchorN != int.MinValue || anchorS != int.MinValue) {
            // Anchoring vertically, we generate vertically first.
            GenerateVerticalEndpoints();
            GenerateHorizontalEndpoints();
            // Top and bottom come first because LeftRightBounds, when neither west nor east is
            // anchored, pads the x range by the height: the path may drift a column per row, so
            // with north and south openings in x 4..8 and height 10 the x range becomes -6..18.
            generateBounds = TopBottomBounds(generateBounds);
            generateBounds = LeftRightBounds(generateBounds);
        } else {
            // Anchoring horizontally, we generate horizontally first.
            GenerateHorizontalEndpoints();
            GenerateVerticalEndpoints();
            // Mirror order: TopBottomBounds pads the y range by the width when neither north nor
            // south is anchored.
            generateBounds = LeftRightBounds(generateBounds);
            generateBounds = TopBottomBounds(generateBounds);
        }
        // Rows and columns are each a random walk from one opening, clamped so it meets the
        // opposite one.
        rows = GenerateRows();
        columns = GenerateColumns();
        Debug.Log(string.Format("Generating a chunk from {0},{1}, to {2},{3}.", generateBounds.xMin, generateBounds.yMin, generateBounds.xMax, generateBounds.yMax));

        // A cell is claimed only when it lies inside both its row's x span and its column's y
        // span, so the shape is the overlap of the two walks. With generateBounds at (0, 0), cell
        // (3, 5) needs rows[5] to cover x 3 and columns[3] to cover y 5.
        for (int r = 0; r < rows.Count; r++) {
            for (int c = 0; c < columns.Count; c++) {
                int x = (int)generateBounds.x + c;
                int y = (int)generateBounds.y + r;
                if (y < columns[c].startY || y > columns[c].endY) { continue; }
                if (x < rows[r].startX || x > rows[r].endX) { continue; }

                Plot plot = GetPlotForPosition(x, y);
                if (plot == null) { continue; }
                // Generated cells all get doodad 0; custom tables supply their own values.
                plot.AddDoodad(0);
            }
        }
        // Walls are added after every cell is claimed so they only fill positions left empty
        // around the shape.
        AddBordersForAllTiles();
        CapEnds();
    }

    /// <summary>
    /// Walls the chunk in: for each owned plot the twelve offsets cover the four straight
    /// neighbours at distances one and two plus the four diagonal neighbours, and AddBlockedPlot
    /// fills any of those positions that holds no plot yet. Along straight edges this leaves a
    /// border up to two cells thick.
    /// </summary>
    private void AddBordersForAllTiles() {
        Vector2[] neighbors = new Vector2[] { new Vector2(0,-1), new Vector2(0,-2), new Vector2(1,-1),
                                        new Vector2(-1,0), new Vector2(-2,0), new Vector2(-1,-1),
                                        new Vector2(1,0), new Vector2(2,0), new Vector2(1,1),
                                        new Vector2(0,1), new Vector2(0,2), new Vector2(-1, 1) };
        foreach (Plot p in ownedPlots) {
            foreach (Vector2 t in neighbors) {
                AddBlockedPlot(Mathf.RoundToInt(p.X + t.x), Mathf.RoundToInt(p.Y + t.y));
            }
        }
    }

    private void AddBordersForRowsAndColumns() {
        for (int r = 0; r < rows.Count; r++) {

            if (anchorW == int.MinValue) {
                for (int c = 1; c <= 3; c++) {
                    int x = rows[r].startX - c;
                    int y = (int)generateBounds.y + r;
                    AddBlockedPlot(x, y);
                }
            }
            if (anchorE == int.MinValue) {
                for (int c = 1; c <= 3; c++) {
                    int x = rows[r].endX + c;
                    int y = (int)generateBounds.y + r;
                    AddBlockedPlot(x, y);
                }
            }
        }
        for (int c = 0; c < columns.Count; c++) {
            if (anchorS == int.MinValue) {
                for (int r = 1; r <= 3; r++) {
                    int x = (int)generateBounds.x + c;
                    int y = columns[c].startY - r;
                    AddBlockedPlot(x, y);
                }
            }
            if (anchorN == int.MinValue) {
                for (int r = 1; r <= 3; r++) {
                    int x = (int)generateBounds.x + c;
                    int y = columns[c].endY + r;
                    AddBlockedPlot(x, y);
                }
            }
        }
    }

    /// <summary>
    /// Builds one x span per row, bottom to top, starting from the south opening xMinS..xMaxS. A
    /// fixed west or east anchor pins that end of every row while the other end walks; with neither
    /// fixed both ends walk. Each step moves an end by -1, 0 or +1 and nudges it back toward the
    /// width range, and a final clamp drags the walk onto the north opening by the top row.
    /// </summary>
    private List<Row> GenerateRows() {
        List<Row> rowList = new List<Row>();
        int lastStart = xMinS, lastEnd = xMaxS;
        for (int r = 0; r <= generateBounds.height; r++) {
            Row newRow;
            newRow = new Row();
            if (anchorW != int.MinValue) {
                newRow.startX = anchorW;
                if (anchorE == int.MinValue) {
                    // A width range wider than half a cell lets the free end wander; otherwise it
                    // is placed from the fixed end by the width limits.
                    if (Mathf.Abs(widthMax - widthMin) > 0.5f) {
                        newRow.endX = lastEnd + Mathf.RoundToInt(Random.Range(-1f, 1f));
                        // Only one cell of correction per row, so a span outside the range is
                        // brought back over several rows. A span here is endX - startX, so
                        // widthMax 6 allows endX up to startX + 5.
                        if (newRow.endX - newRow.startX > widthMax - 1) { newRow.endX--; }
                        if (newRow.endX - newRow.startX < widthMin - 1) { newRow.endX++; }
                    } else {
                        if (newRow.endX - newRow.startX > widthMax - 1) { newRow.endX = newRow.startX + (int)(widthMax - 1); }
                        if (newRow.endX - newRow.startX < widthMin - 1) { newRow.endX = newRow.startX + (int)(widthMin - 1); }
                    }
                }
            }
            if (anchorE != int.MinValue) {
                newRow.endX = anchorE;

                if (anchorW == int.MinValue) {
                    if (Mathf.Abs(widthMax - widthMin) > 0.5f) {
                        newRow.startX = lastStart + Mathf.RoundToInt(Random.Range(-1f, 1f));
                        if (newRow.endX - newRow.startX > widthMax - 1) { newRow.startX++; }
                        if (newRow.endX - newRow.startX < widthMin - 1) { newRow.startX--; }
                    } else {
                        if (newRow.endX - newRow.startX > widthMax - 1) { newRow.startX = newRow.endX - (int)(widthMax - 1); }
                        if (newRow.endX - newRow.startX < widthMin - 1) { newRow.startX = newRow.endX - (int)(widthMin - 1); }
                    }
                }
            }
            // Both ends free: each walks on its own, then the span is widened or narrowed by one
            // or two cells. This case compares endX - startX with widthMin and widthMax directly:
            // with widthMin 4 and a span of 2, startX drops one and, as the shortfall exceeds one,
            // endX rises one, giving 4.
            if (anchorE == int.MinValue && anchorW == int.MinValue) {
                newRow.startX = lastStart;
                newRow.endX = lastEnd;
                if (Mathf.Abs(widthMax - widthMin) >= 0.5f) {
                    newRow.startX += Mathf.RoundToInt(Random.Range(-1f, 1f));
                    newRow.endX += Mathf.RoundToInt(Random.Range(-1f, 1f));
                }
                int w = newRow.endX - newRow.startX;
                if (w < widthMin) {
                    newRow.startX--;
                    if (widthMin - w > 1) {
                        newRow.endX++;
                    }
                }
                if (w > widthMax) {
                    if (w - widthMax > 1) { newRow.startX++; }
                    newRow.endX--;
                }
            }
            // Funnel clamp: row r may sit at most height - r cells from the north opening, so the
            // allowance shrinks by one per row and the top row matches xMinN..xMaxN exactly. With
            // height 10, r = 7 and xMinN = 4, startX is held within 1..7.
            int maxMovement = (int)generateBounds.height - r;
            if (newRow.startX < xMinN - maxMovement) { newRow.startX = xMinN - maxMovement; }
            if (newRow.startX > xMinN + maxMovement) { newRow.startX = xMinN + maxMovement; }
            if (newRow.endX < xMaxN - maxMovement) { newRow.endX = xMaxN - maxMovement; }
            if (newRow.endX > xMaxN + maxMovement) { newRow.endX = xMaxN + maxMovement; }
            // The clamped values seed the next row, so the walk continues from where the clamp
            // left it.
            lastStart = newRow.startX;
            lastEnd = newRow.endX;
            rowList.Add(newRow);
        }
        return rowList;
    }

    /// <summary>
    /// Column counterpart of GenerateRows: one y span per column, left to right, starting from the
    /// west opening and clamped onto the east opening yMinE..yMaxE by the last column, with the
    /// south and north anchors taking the part of west and east.
    /// </summary>
    private List<Column> GenerateColumns() {
        List<Column> columnList = new List<Column>();
        int lastStart = yMinW, lastEnd = yMaxW;
        for (int c = 0; c <= generateBounds.width; c++) {
            Column newColumn;
            newColumn = new Column();
            if (anchorS != int.MinValue) {
                newColumn.startY = anchorS;
                if (anchorN == int.MinValue) {
                    if (Mathf.Abs(widthMax - widthMin) > 0.5f) {
                        newColumn.endY = lastEnd + Mathf.RoundToInt(Random.Range(-1f, 1f));
                        if (newColumn.endY - newColumn.startY > widthMax - 1) { newColumn.endY--; }
                        if (newColumn.endY - newColumn.startY < widthMin - 1) { newColumn.endY++; }
                    } else {
                        if (newColumn.endY - newColumn.startY > widthMax - 1) { newColumn.endY = newColumn.startY + (int)(widthMax - 1); }
                        if (newColumn.endY - newColumn.startY < widthMin - 1) { newColumn.endY = newColumn.startY + (int)(widthMin - 1); }
                    }
                }
            }
            if (anchorN != int.MinValue) {
                newColumn.endY = anchorN;

                if (anchorS == int.MinValue) {
                    if (Mathf.Abs(widthMax - widthMin) > 0.5f) {
                        newColumn.startY = lastStart + Mathf.RoundToInt(Random.Range(-1f, 1f));
                        if (newColumn.endY - newColumn.startY > widthMax - 1) { newColumn.startY++; }
                        if (newColumn.endY - newColumn.startY < widthMin - 1) { newColumn.startY--; }
                    } else {
                        if (newColumn.endY - newColumn.startY > widthMax - 1) { newColumn.startY = newColumn.endY - (int)(widthMax - 1); }
                        if (newColumn.endY - newColumn.startY < widthMin - 1) { newColumn.startY = newColumn.endY - (int)(widthMin - 1); }
                    }
                }
            }
            if (anchorN == int.MinValue && anchorS == int.MinValue) {
                newColumn.startY = lastStart;
                newColumn.endY = lastEnd;
                if (Mathf.Abs(widthMax - widthMin) >= 0.5f) {
                    newColumn.startY += Mathf.RoundToInt(Random.Range(-1f, 1f));
                    newColumn.endY += Mathf.RoundToInt(Random.Range(-1f, 1f));
                }
                int w = newColumn.endY - newColumn.startY;
                if (w < widthMin) {
                    newColumn.startY--;
                    if (widthMin - w > 1) {
                        newColumn.endY++;
                    }
                }
                if (w > widthMax) {
                    if (w - widthMax > 1) { newColumn.startY++; }
                    newColumn.endY--;
                }
            }
            // Same funnel as in GenerateRows: column c may sit at most width - c cells from the
            // east opening, so the last column equals it.
            int maxMovement = (int)generateBounds.width - c;
            if (newColumn.startY < yMinE - maxMovement) { newColumn.startY = yMinE - maxMovement; }
            if (newColumn.startY > yMinE + maxMovement) { newColumn.startY = yMinE + maxMovement; }
            if (newColumn.endY < yMaxE - maxMovement) { newColumn.endY = yMaxE - maxMovement; }
            if (newColumn.endY > yMaxE + maxMovement) { newColumn.endY = yMaxE + maxMovement; }
            lastStart = newColumn.startY;
            lastEnd = newColumn.endY;
            columnList.Add(newColumn);
        }
        return columnList;
    }

    /// <summary>
    /// Sets the bottom and top of the generation rectangle. Unity's yMin and yMax setters move one
    /// edge and keep the other, so each assignment here only adjusts the edge it names.
    /// </summary>
    private Rect TopBottomBounds(Rect existingBounds) {
        Rect updatedBounds = existingBounds;
        if (anchorN != int.MinValue && anchorS != int.MinValue) { // Both anchors.
            updatedBounds.yMin = anchorS;
            updatedBounds.yMax = anchorN;
        } else if (anchorN != int.MinValue && anchorS == int.MinValue) { // Only N anchor.
            updatedBounds.yMax = anchorN;
            if (yMinW != int.MinValue && yMinE == int.MinValue) {
                updatedBounds.yMin = yMinW;
            } else if (yMinW == int.MinValue && yMinE != int.MinValue) {
                updatedBounds.yMin = yMinE;
            }
            else if (yMinW != int.MinValue && yMinE != int.MinValue) {
                updatedBounds.yMin = Mathf.Min(yMinW, yMinE);
            } else {
                // Don't generate anything yet, we don't have the points to do so.
            }
            // The rectangle also reaches at least one full span below the north row: with anchorN
            // 30 and widthMax 5 the bottom ends up at 26 or lower.
            updatedBounds.yMin = Mathf.Min(updatedBounds.yMin, anchorN-(widthMax-1));
        } else if (anchorN == int.MinValue && anchorS != int.MinValue) { // Only S anchor.
            updatedBounds.yMin = anchorS;
            if (yMaxW != int.MinValue && yMaxE == int.MinValue) {
                updatedBounds.yMax = yMaxW;
            } else if (yMinW == int.MinValue && yMaxE != int.MinValue) {
                updatedBounds.yMax = yMaxE;
            }
            else if (yMinW != int.MinValue && yMaxE != int.MinValue) {
                updatedBounds.yMax = Mathf.Max(yMaxW, yMaxE);
            } else {
                // Don't generate anything yet, we don't have the points to do so.
            }
            // At least one full span above the south row: anchorS 10 with widthMax 5 puts the top
            // at 14 or higher.
            updatedBounds.yMax = Mathf.Max(updatedBounds.yMax, anchorS+(widthMax-1));
        } else { // No anchors: means user initialized the chunk with both endpoints.
            // Neither north nor south fixed: the y range of the side openings is padded by the
            // width already found, since a column may drift a cell per column across it; with
            // width 0 nothing is known yet and the rectangle comes back unchanged.
            if (existingBounds.width == 0) {
                // Return default values because we don't have enough info to generate.
            } else {
                updatedBounds.yMin = Mathf.Min(yMinE, yMinW) - updatedBounds.width;
                updatedBounds.yMax = Mathf.Max(yMaxE, yMaxW) + updatedBounds.width;
            }
        }
        return updatedBounds;
    }

    /// <summary>
    /// Sets the left and right of the generation rectangle from the west and east anchors or,
    /// failing those, from the north and south openings, mirroring TopBottomBounds.
    /// </summary>
    private Rect LeftRightBounds(Rect existingBounds) {
        Rect updatedBounds = existingBounds;
        if (anchorE != int.MinValue && anchorW != int.MinValue) { // Both anchors.
            updatedBounds.xMin = anchorW;
            updatedBounds.xMax = anchorE;
        } else if (anchorE != int.MinValue && anchorW == int.MinValue) { // Only E anchor.
            updatedBounds.xMax = anchorE;
            if (xMinS != int.MinValue && xMinN == int.MinValue) {
                updatedBounds.xMin = xMinS;
            } else if (xMinS == int.MinValue && xMinN != int.MinValue) {
                updatedBounds.xMin = xMinN;
            } else if (xMinS != int.MinValue && xMinN != int.MinValue) {
                updatedBounds.xMin = Mathf.Min(xMinS, xMinN);
            } else {
                // Don't generate anything yet, we don't have the points to do so.
            }
            // At least one full span left of the east column: anchorE 20 with widthMax 5 gives
            // xMin 16 or less.
            updatedBounds.xMin = Mathf.Min(updatedBounds.xMin, anchorE-(widthMax-1));
        } else if (anchorE == int.MinValue && anchorW != int.MinValue) { // Only W anchor.
            updatedBounds.xMin = anchorW;
            if (xMaxS != int.MinValue && xMaxN == int.MinValue) {
                updatedBounds.xMax = xMaxS;
            } else if (xMaxS == int.MinValue && xMaxN != int.MinValue) {
                updatedBounds.xMax = xMaxN;
            } else if (xMaxS != int.MinValue && xMaxN != int.MinValue) {
                updatedBounds.xMax = Mathf.Max(xMaxS, xMaxN);
            } else {
                // Don't generate anything yet, we don't have the points to do so.
            }
            updatedBounds.xMax = Mathf.Max(updatedBounds.xMax, anchorW + (widthMax-1));
        } else { // No anchors: means user initialized the chunk with both endpoints.
            if (existingBounds.height == 0) {
                // Return default values because we don't have enough info to generate.
            } else {
                // Padding by the height found in TopBottomBounds: openings in x 4..8 with height
                // 10 give -6..18.
                updatedBounds.xMin = Mathf.Min(xMinN, xMinS) - updatedBounds.height;
                updatedBounds.xMax = Mathf.Max(xMaxN, xMaxS) + updatedBounds.height;
            }
        }
        return updatedBounds;
    }

    /// <summary>
    /// Fills in north and south opening ends implied by the anchors. With only the west column
    /// fixed, the right ends of both openings default to length cells to its right; with only the
    /// east fixed, the left ends default to length cells to its left, keeping ends already set.
    /// With neither fixed, a whole opening is built from the other one.
    /// </summary>
    private void GenerateHorizontalEndpoints() {
        if (anchorW != int.MinValue) {
            if (anchorE == int.MinValue) { // Either N or S endpoints exist.
                if (xMaxN == int.MinValue) {
                    xMaxN = anchorW + (int)length;
                }
                if (xMaxS == int.MinValue) {
                    xMaxS = anchorW + (int)length;
                }
            }
        } else {
            if (anchorE != int.MinValue) {
                if (xMinN == int.MinValue) {
                    xMinN = anchorE - (int)length;
                }
                if (xMinS == int.MinValue) {
                    xMinS = anchorE - (int)length;
                }
            } else {
                if (xMinN != int.MinValue && xMaxN != int.MinValue) {
                    int mid = (xMinN + xMaxN) / 2;
                    // When called from Generate, generateBounds has just been reset to zero size,
                    // so this random shift is zero and the new opening is centred on the existing
                    // one.
                    int newMid = mid + Mathf.RoundToInt(Random.Range(-generateBounds.width, generateBounds.width)) / 2;
                    // Each end takes half of its own width roll, rounded toward zero by integer
                    // division: a mid of 10 with rolls of 5 and 6 gives 8..13.
                    xMinS = newMid - Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                    xMaxS = newMid + Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                } else if (xMinS != int.MinValue && xMaxS != int.MinValue) {
                    int mid = (xMinS + xMaxS) / 2;
                    int newMid = mid + Mathf.RoundToInt(Random.Range(-generateBounds.width, generateBounds.width)) / 2;
                    xMinN = newMid - Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                    xMaxN = newMid + Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                } else {
                    // Don't generate anything yet, we don't have the points to do so.
                }
            }
        }
    }

    /// <summary>
    /// Vertical counterpart: fills west and east opening ends from the south or north anchor and
    /// length, or builds one whole side opening from the other when neither is fixed, again with
    /// zero shift when run inside Generate.
    /// </summary>
    private void GenerateVerticalEndpoints() {
        if (anchorS != int.MinValue) {
            if (anchorN == int.MinValue) { // Either W or E endpoints exist.
                if (yMaxW == int.MinValue) {
                    yMaxW = anchorS + (int)length;
                }
                if (yMaxE == int.MinValue) {
                    yMaxE = anchorS + (int)length;
                }
            }
        } else {
            if (anchorN != int.MinValue) {
                if (yMinW == int.MinValue) {
                    yMinW = anchorN - (int)length;
                }
                if (yMinE == int.MinValue) {
                    yMinE = anchorN - (int)length;
                }
            } else {
                if (yMinE != int.MinValue && yMaxE != int.MinValue) {
                    int mid = (yMinE + yMaxE) / 2;
                    int newMid = mid + Mathf.RoundToInt(Random.Range(-generateBounds.height, generateBounds.height)) / 2;
                    yMinW = newMid - Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                    yMaxW = newMid + Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                } else if (yMinW != int.MinValue && yMaxW != int.MinValue) {
                    int mid = (yMinW + yMaxW) / 2;
                    int newMid = mid + Mathf.RoundToInt(Random.Range(-generateBounds.height, generateBounds.height)) / 2;
                    yMinE = newMid - Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                    yMaxE = newMid + Mathf.RoundToInt(Random.Range(widthMin, widthMax)) / 2;
                } else {
                    // Don't generate anything yet, we don't have the points to do so.
                }
            }
        }
    }

    private void CapEnds() {
        
    }

    /// <summary>
    /// Puts a wall plot with doodad 1 at (x, y) only when the field has no plot there; existing
    /// plots are never touched. The wall is not added to ownedPlots, so it does not count toward
    /// the bounding rect or later placement.
    /// </summary>
    private void AddBlockedPlot(int x, int y) {
        if (Level.Field().GetPlot(x,y) != null) {return; }

        Plot p = new Plot();
        FieldGraphNode.Root().AddNode(x, y, p, true);
        p.AddDoodad(1);
    }

    /// <summary>
    /// Takes the min and max plot coordinates over ownedPlots. Width and height are max minus min,
    /// so a single-row chunk has height 0; with no owned plots the ±99999 starting values remain
    /// and the size comes out negative.
    /// </summary>
    private void CalculateBoundingRect() {
        float mXMin = 99999;
        float mXMax = -99999;
        float mYMin = 99999;
        float mYMax = -99999;
        foreach (Plot p in ownedPlots) {
            mXMin = Mathf.Min(mXMin, p.X);
            mXMax = Mathf.Max(mXMax, p.X);
            mYMin = Mathf.Min(mYMin, p.Y);
            mYMax = Mathf.Max(mYMax, p.Y);
        }
        boundingRect = new Rect(mXMin, mYMin, mXMax - mXMin, mYMax - mYMin);
    }

    public void SetZombies(float density, float difficulty, int instantZombies) {
        this.zombieDensity = density;
        this.zombieDifficulty = difficulty;
        this.instantZombies = instantZombies;
    }

    public float MineRatio() {
        int totalEmpty = ownedPlots.FindAll((p) => { return p.IsEmpty(); }).Count;
        int totalMines = ownedPlots.FindAll((p) => { return p.GetGroundComponent<Mine>() != null; }).Count;
        // Mines per empty plot. The division is in floats, so a chunk with no empty plots yields
        // Infinity, or NaN if it has no mines either.
        return (float)totalMines / (float)totalEmpty;
    }

    public void AddEnd() {
        // The objective goes on the plot nearest the centre of generateBounds, with grid y mapped
        // to world z in the lookup point; its ground component is cleared first.
        Plot plot = Level.Field().NearestPlot(new Vector3((generateBounds.xMax + generateBounds.xMin) * 0.5f, 0, (generateBounds.yMax + generateBounds.yMin) * 0.5f));
        plot.SetGroundComponent(null, false);
        plot.SetSurfaceComponent(objectiveReference, false);
        // Every neighbour loses its ground component, and both the neighbour and its own
        // neighbours run UpdateNearbyMines, since clearing a neighbour can affect plots two steps
        // from the objective.
        foreach (Plot p in Level.Field().GetNearbyNodes(plot.X, plot.Y)) {
            p.SetGroundComponent(null, false);
            p.UpdateNearbyMines();
            foreach (Plot n2 in Level.Field().GetNearbyNodes(p.X, p.Y)) {
                n2.UpdateNearbyMines();
            }
        }
        Debug.Log("Objective added to plot.");
    }

    /// <summary>
    /// Uses the same centre lookup as AddEnd, so calling both on one chunk targets the same plot.
    /// </summary>
    public void AddStart() {
        Plot plot = Level.Field().NearestPlot(new Vector3((generateBounds.xMax + generateBounds.xMin) * 0.5f, 0, (generateBounds.yMax + generateBounds.yMin) * 0.5f));
        plot.SetSurfaceComponent(playerSpawnerReference, false);
        Debug.Log("Player start added to plot.");
    }

    public void AddMinefield(float mineDensity) {
        // Only empty plots strictly inside boundingRect count: the ±0.5 margins on integer
        // coordinates drop the outermost rows and columns, so a rect spanning x 0..10 admits x
        // 1..9.
        List<Plot> emptyPlots = ownedPlots.FindAll((p) => {
            return (p.IsEmpty() &&
                p.Y >= boundingRect.yMin + 0.5f &&
                p.Y <= boundingRect.yMax - 0.5f &&
                p.X >= boundingRect.xMin + 0.5f &&
                p.X <= boundingRect.xMax - 0.5f
                );
         });
        // For example 43 interior plots at density 0.15 gives 6.45, rounded to 6 mines. AddMines
        // recomputes the same interior set itself.
        int desiredNumMines = Mathf.RoundToInt(emptyPlots.Count * mineDensity);
        Debug.Log(string.Format("Placing {0} mines on {1} plots. ({2} density)", desiredNumMines, emptyPlots.Count, mineDensity));
        AddMines(desiredNumMines);
    }

    /// <summary>
    /// Picks an entrance plot and an exit plot on the chunk's edges, then hands the interior empty
    /// plots and both endpoints to FieldGenerator.MinePlots.
    /// </summary>
    public void AddMines(int numMines) {
        Plot entrancePlot;
        {
            List<Plot> entranceZone;
            // The entrance zone is the empty plots on the bounding-rect edge facing the entrance
            // side.
            if (entrance == Direction.North) {
                entranceZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.Y > boundingRect.yMax - 0.5f;
                });
            } else if (entrance == Direction.South) {
                entranceZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.Y < boundingRect.yMin + 0.5f;
                });
            } else if (entrance == Direction.East) {
                entranceZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.X > boundingRect.xMax - 0.5f;
                });
            } else if (entrance == Direction.West) {
                entranceZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.X < boundingRect.xMin + 0.5f;
                });
            } else {
                entranceZone = ownedPlots;
            }
            // Plots join ownedPlots in scan order, so one edge's plots are in order along it and
            // index Count / 2 is near its middle. An empty zone makes this index throw.
            entrancePlot = entranceZone[entranceZone.Count / 2];
        }

        Plot exitPlot;
        {
            List<Plot> exitZone;
            // The exit is the first anchored side, checked North, South, East, West, that is not
            // the entrance; SetEntrance anchors the entrance side, which is why it has to be
            // excluded. With no such side the whole ownedPlots list is used.
            if (entrance != Direction.North && GetAnchor(Direction.North) != int.MinValue) {
                exitZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.Y > boundingRect.yMax - 0.5f;
                });
            } else if (entrance != Direction.South && GetAnchor(Direction.South) != int.MinValue) {
                exitZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.Y < boundingRect.yMin + 0.5f;
                });
            } else if (entrance != Direction.East && GetAnchor(Direction.East) != int.MinValue) {
                exitZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.X > boundingRect.xMax - 0.5f;
                });
            } else if (entrance != Direction.West && GetAnchor(Direction.West) != int.MinValue) {
                exitZone = ownedPlots.FindAll((p) => {
                    return p.IsEmpty() && p.X < boundingRect.xMin + 0.5f;
                });
            } else {
                exitZone = ownedPlots;
            }
            exitPlot = exitZone[exitZone.Count / 2];
        }

        // Same interior filter as AddMinefield.
        List<Plot> availablePlots = ownedPlots.FindAll((p) => {
            return (p.IsEmpty() &&
                p.Y >= boundingRect.yMin + 0.5f &&
                p.Y <= boundingRect.yMax - 0.5f &&
                p.X >= boundingRect.xMin + 0.5f &&
                p.X <= boundingRect.xMax - 0.5f
                );
         });
        FieldGenerator.MinePlots(availablePlots, numMines, entrancePlot, exitPlot);
    }

    /// <summary>
    /// Each call adds density times the chunk's height to the shared carry and places one powerup
    /// spinner per whole unit, keeping the fraction for the next chunk. With density 0.3, height 12
    /// and a carry of 0.5, the total 4.1 places 4 spinners and leaves 0.1.
    /// </summary>
    public void AddPowerups(float powerupDensity) {
        powerupBuildup += powerupDensity * boundingRect.height;
        List<Plot> emptyPlots = ownedPlots.FindAll((p) => { return p.IsEmptyAndSafe(); });
        while (powerupBuildup >= 1) {
            FieldGenerator.SurfaceComponentPlots(emptyPlots, powerupSpinnerPrefab);
            Statistics.Increment(IntStat.powerupsSpawned);
            powerupBuildup--;
        }
    }

    /// <summary>
    /// Turns a share of the empty, safe owned plots into the given doodad, choosing them at random
    /// by shuffling first. A ratio of 0 returns at once, and 0.1 of 57 plots rounds 5.7 to 6.
    /// numToAdd stays within the list only while the ratio is at most 1.
    /// </summary>
    public void AddBlockers(float blockedRatio, int doodad) {
        if (blockedRatio == 0) { return; }
        List<Plot> emptyPlots = ownedPlots.FindAll((p) => { return p.IsEmptyAndSafe(); });
        emptyPlots = FieldGenerator.ShufflePlots(emptyPlots);
        int numToAdd = Mathf.RoundToInt(blockedRatio * emptyPlots.Count);
        for (int i = 0; i < numToAdd; i++) {
            emptyPlots[i].AddDoodad(doodad);
        }
    }

    /// <summary>
    /// Chooses whether fence lines run along rows or along columns. Perpendicular means across the
    /// direction of travel: a chunk entered from south or north gets row fences, one entered from
    /// west or east gets column fences; Parallel swaps that, NorthSouth and EastWest fix it, and
    /// Any flips a coin.
    /// </summary>
    public void AddFences(LevelSegment.FenceDefinition fences) {
        if (fences.direction == LevelSegment.FenceDirection.Perpendicular) {
            if (entrance == Direction.South || entrance == Direction.North) {
                FenceRows(fences);
            } else if (entrance == Direction.West || entrance == Direction.East) {
                FenceColumns(fences);
            }
        } else if (fences.direction == LevelSegment.FenceDirection.Parallel) {
            if (entrance == Direction.South || entrance == Direction.North) {
                FenceColumns(fences);
            } else if (entrance == Direction.West || entrance == Direction.East) {
                FenceRows(fences);
            }
        } else if (fences.direction == LevelSegment.FenceDirection.NorthSouth) {
            FenceColumns(fences);
        } else if (fences.direction == LevelSegment.FenceDirection.EastWest) {
            FenceRows(fences);
        } else if (fences.direction == LevelSegment.FenceDirection.Any) {
            if (Random.Range(0, 1f) < 0.5f) {
                FenceRows(fences);
            } else {
                FenceColumns(fences);
            }
        }
    }

    /// <summary>
    /// Draws horizontal fence lines across selected rows. For each line it picks a gap inside the
    /// row's span, then walks left from just below the gap and right from just above it,
    /// alternating runs of fence and open cells whose lengths come from the definition. Blocked
    /// plots on the way get the fence doodad too, and a walk stops at the generation rectangle's
    /// edge or at the first position with no plot.
    /// </summary>
    private void FenceRows(LevelSegment.FenceDefinition fences) {
        // r advances by the line thickness plus a random spacing, so thickness plus spacing has to
        // be positive for the loop to be sure of ending.
        for (int r = 0; r < rows.Count;) {
            int thickness = Random.Range(fences.thicknessMin, fences.thicknessMax);
            Row row = rows[r];
            // Int Random.Range excludes its maximum, so mid falls in startX..endX-1 and the gap
            // width in gapWidthMin..gapWidthMax-1.
            int mid = Random.Range(row.startX, row.endX);
            int width = Random.Range(fences.gapWidthMin, fences.gapWidthMax);
            // Keeps the gap inside the row: with startX 2, endX 12, mid 10 and width 4 the
            // overshoot of 2 moves mid to 8 and xGap becomes 12, so cells 8..12 stay open and the
            // walks start at 7 and 13. xGap is taken before the second correction, which only
            // moves mid up to startX.
            int margin = (mid + width) - row.endX;
            if (margin > 0) { mid -= margin; }
            int xGap = mid + width;
            int margin2 = row.startX - (mid);
            if (margin2 > 0) { mid += margin2; }
            int x = (mid - 1);
            int yStart = (int)generateBounds.y + r;
            var fenceOff = true;
            // The first run is fence and nextX is its far end; once x passes it the state flips
            // and nextX moves by a fresh gap or fence length, and the flipping pass does not move
            // x. With x 7 and a fence roll of 2, fences go at 7, 6 and 5, then a gap roll of 3
            // leaves 4..1 open.
            int nextX = x - Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
            while (x >= generateBounds.xMin) {
                Plot plot = Level.Field().GetPlot(x, yStart);
                if (plot == null) {
                    break;
                }
                if (plot.isBlocked) {
                    plot.AddDoodad(fences.doodad);
                    x--;
                } else if (fenceOff) {
                    if (x >= nextX) {
                        // Each fence cell is stacked thickness rows upward, stopping below
                        // generateBounds.yMax or at a missing plot, so a thick line covers rows r
                        // to r + thickness - 1.
                        for (int g = 0; g < thickness && yStart + g < generateBounds.yMax; g++) {
                            var p = Level.Field().GetPlot(x, yStart + g);
                            if (p == null) { break; }
                            p.AddDoodad(fences.doodad);
                        }
                        x--;
                    } else {
                        nextX = x - Random.Range(fences.gapWidthMin, fences.gapWidthMax);
                        fenceOff = false;
                    }
                } else {
                    if (x >= nextX) {
                        x--;
                    } else { 
                        nextX = x - Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
                        fenceOff = true;
                    }
                }
            }

            // Mirror walk to the right, from just past the gap up to generateBounds.xMax.
            x = (xGap + 1);
            yStart = (int)generateBounds.y + r;
            fenceOff = true;
            nextX = x + Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
            while (x <= generateBounds.xMax) {
                Plot plot = Level.Field().GetPlot(x, yStart);
                if (plot == null) {
                    break;
                }
                if (plot.isBlocked) {
                    plot.AddDoodad(fences.doodad);
                    x++;
                } else if (fenceOff) {
                    if (x <= nextX) {
                        for (int g = 0; g < thickness && yStart + g < generateBounds.yMax; g++) {
                            var p = Level.Field().GetPlot(x, yStart + g);
                            if (p == null) { break; }
                            p.AddDoodad(fences.doodad);
                        }
                        x++;
                    } else {
                        nextX = x + Random.Range(fences.gapWidthMin, fences.gapWidthMax);
                        fenceOff = false;
                    }
                } else {
                    if (x <= nextX) {
                        x++;
                    } else { 
                        nextX = x + Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
                        fenceOff = true;
                    }
                }
            }
            r += thickness + Random.Range(fences.spacingMin, fences.spacingMax);
        }
    }

    /// <summary>
    /// Column counterpart of FenceRows: a gap inside each chosen column's y span, walks downward
    /// and upward from it, and fence cells stacked thickness columns to the right, stopping short
    /// of generateBounds.xMax. Unlike FenceRows it also calls Block on each stacked plot.
    /// </summary>
    private void FenceColumns(LevelSegment.FenceDefinition fences) {
        for (int c = 0; c < columns.Count;) {
            int thickness = Random.Range(fences.thicknessMin, fences.thicknessMax);
            Column column = columns[c];
            int mid = Random.Range(column.startY, column.endY);
            int width = Random.Range(fences.gapWidthMin, fences.gapWidthMax);
            int margin = (mid + width) - column.endY;
            if (margin > 0) { mid -= margin; }
            int yGap = mid + width;
            int margin2 = column.startY - (mid);
            if (margin2 > 0) { mid += margin2; }
            int xStart = (int)generateBounds.x + c;
            int y = (mid - 1);
            var fenceOff = true;
            int nextY = y - Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
            while (y >= generateBounds.yMin) {
                Plot plot = Level.Field().GetPlot(xStart, y);
                if (plot == null) {
                    break;
                }
                if (plot.isBlocked) {
                    plot.AddDoodad(fences.doodad);
                    y--;
                } else if (fenceOff) {
                    if (y >= nextY) {
                        for (int g = 0; g < thickness && xStart + g < generateBounds.xMax; g++) {
                            var p = Level.Field().GetPlot(xStart + g, y);
                            if (p == null) { break; }
                            p.Block();
                            p.AddDoodad(fences.doodad);
                        }
                        y--;
                    } else {
                        nextY = y - Random.Range(fences.gapWidthMin, fences.gapWidthMax);
                        fenceOff = false;
                    }
                } else {
                    if (y >= nextY) {
                        y--;
                    } else { 
                        nextY = y - Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
                        fenceOff = true;
                    }
                }
            }

            xStart = (int)generateBounds.x + c;
            y = (yGap + 1);
            fenceOff = true;
            nextY = y + Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
            while (y <= generateBounds.yMax) {
                Plot plot = Level.Field().GetPlot(xStart, y);
                if (plot == null) {
                    break;
                }
                if (plot.isBlocked) {
                    plot.AddDoodad(fences.doodad);
                    y++;
                } else if (fenceOff) {
                    if (y <= nextY) {
                        for (int g = 0; g < thickness && xStart + g < generateBounds.xMax; g++) {
                            var p = Level.Field().GetPlot(xStart + g, y);
                            if (p == null) { break; }
                            p.Block();
                            p.AddDoodad(fences.doodad);
                        }
                        y++;
                    } else {
                        nextY = y + Random.Range(fences.gapWidthMin, fences.gapWidthMax);
                        fenceOff = false;
                    }
                } else {
                    if (y <= nextY) {
                        y++;
                    } else { 
                        nextY = y + Random.Range(fences.fenceWidthMin, fences.fenceWidthMax);
                        fenceOff = true;
                    }
                }
            }
            c += thickness + Random.Range(fences.spacingMin, fences.spacingMax);
        }
    }

    /// <summary>
    /// Places three zombie dens on empty, safe owned plots through FieldGenerator; nothing is
    /// placed when no such plot exists.
    /// </summary>
    public void AddSpawners() {
        List<Plot> plots = ownedPlots.FindAll((p) => { return p.IsEmptyAndSafe(); });
        if (plots.Count==0) { return; }
        FieldGenerator.GroundComponentPlots(plots, zombieDenPrefab);
        FieldGenerator.GroundComponentPlots(plots, zombieDenPrefab);
        FieldGenerator.GroundComponentPlots(plots, zombieDenPrefab);
        
    }

    /// <summary>
    /// Instantiates count zombies, each from a randomly chosen entry of zombieReferences, and hands
    /// each to FieldGenerator.ZombiePlots with the empty owned plots. Int Random.Range excludes its
    /// maximum, so every index drawn is in range.
    /// </summary>
    public void AddZombies(int count) {
        List<Plot> plots = ownedPlots.FindAll((p) => { return p.IsEmpty(); });
        for (int i = 0; i < count; i++) {
            Zombie z = zombieReferences[Random.Range(0, zombieReferences.Length)];
            Zombie zomb = (Zombie)Instantiate(z);
            FieldGenerator.ZombiePlots(plots, zomb);
        }
    }

    /// <summary>
    /// Places one zombie trigger on an empty owned plot.
    /// </summary>
    public void AddZombieTrigger() {
        List<Plot> plots = ownedPlots.FindAll((p) => { return p.IsEmpty(); });
        FieldGenerator.GroundComponentPlots(plots, zombieTrigger);
    }

    /// <summary>
    /// Maps each side to the one facing it; the trailing South is reached only by a value outside
    /// the four named ones.
    /// </summary>
    public static Direction OppositeDirection(Direction d) {
        if (d == Direction.East) { return Direction.West; }
        if (d == Direction.West) { return Direction.East; }
        if (d == Direction.North) { return Direction.South; }
        if (d == Direction.South) { return Direction.North; }
        return Direction.South;
    }

    /// <summary>
    /// Low end of a side's opening: an x for North and South, a y for West and East; int.MinValue
    /// means that opening is unset.
    /// </summary>
    public int GetDirectionMin(Direction d) {
        if (d == Direction.East) { return yMinE; }
        if (d == Direction.West) { return yMinW; }
        if (d == Direction.North) { return xMinN; }
        if (d == Direction.South) { return xMinS; }
        return 0;
    }

    /// <summary>
    /// High end of a side's opening, on the same axes as GetDirectionMin.
    /// </summary>
    public int GetDirectionMax(Direction d) {
        if (d == Direction.East) { return yMaxE; }
        if (d == Direction.West) { return yMaxW; }
        if (d == Direction.North) { return xMaxN; }
        if (d == Direction.South) { return xMaxS; }
        return 0;
    }

    /// <summary>
    /// Edge coordinate of a side, or int.MinValue when that side is not fixed; AddMines relies on
    /// that sentinel to find an exit.
    /// </summary>
    public int GetAnchor(Direction d) {
        if (d == Direction.East) { return anchorE; }
        if (d == Direction.West) { return anchorW; }
        if (d == Direction.North) { return anchorN; }
        if (d == Direction.South) { return anchorS; }
        return 0;
    }

    /// <summary>
    /// Coordinate one step beyond the given edge: anchorE 20 gives 21 and anchorS 5 gives 4. For an
    /// unset West or South anchor, subtracting one from int.MinValue wraps to int.MaxValue in
    /// unchecked arithmetic.
    /// </summary>
    public int GetNextAnchor(Direction d) {
        if (d == Direction.East) { return anchorE+1; }
        if (d == Direction.West) { return anchorW-1; }
        if (d == Direction.North) { return anchorN+1; }
        if (d == Direction.South) { return anchorS-1; }
        return 0;
    }

    /// <summary>
    /// Routes to AnchorN, AnchorS, AnchorW or AnchorE, so the side's edge is fixed and the matching
    /// ends of the two adjacent openings move with it.
    /// </summary>
    public void SetAnchor(Direction d, int anchor) {
        if (d == Direction.East) { AnchorE(anchor); }
        if (d == Direction.West) { AnchorW(anchor); }
        if (d == Direction.North) { AnchorN(anchor); }
        if (d == Direction.South) { AnchorS(anchor); }
    }

    /// <summary>
    /// Records the entrance side, fixes its edge at position and fills in its opening from min and
    /// max. Opening ends already set, for instance by InitStartcap or an earlier call, are kept.
    /// </summary>
    public void SetEntrance(Direction d, int position, int min, int max) {
        entrance = d;
        if (entrance == Direction.South) {
            AnchorS(position);
            if (xMinS == int.MinValue) {
                xMinS = min;
            }
            if (xMaxS == int.MinValue) {
                xMaxS = max;
            }
        } else if (entrance == Direction.North) {
            AnchorN(position);
            if (xMinN == int.MinValue) {
                xMinN = min;
            }
            if (xMaxN == int.MinValue) {
                xMaxN = max;
            }
        } else if (entrance == Direction.West) {
            AnchorW(position);
            if (yMinW == int.MinValue) {
                yMinW = min;
            }
            if (yMaxW == int.MinValue) {
                yMaxW = max;
            }
        } else if (entrance == Direction.East) {
            AnchorE(position);
            if (yMinE == int.MinValue) {
                yMinE = min;
            }
            if (yMaxE == int.MinValue) {
                yMaxE = max;
            }
        }
    }

    public Direction GetEntrance() {
        return entrance;
    }

    /// <summary>
    /// Counts owned plots whose isBlocked is false; border walls are not in ownedPlots, so they
    /// never count.
    /// </summary>
    public int NumExplorablePlots() {
        int num = 0;
        foreach (Plot p in ownedPlots) {
            if (!p.isBlocked) {
                num++;
            }
        }

        return num;
    }

    public enum ChunkType { Minefield, Powerup, Spawner };

    /// <summary>
    /// Inclusive x span of one grid row; rows[r] sits at y = generateBounds.y + r.
    /// </summary>
    private struct Row { public int startX, endX; }
    
    /// <summary>
    /// Inclusive y span of one grid column; columns[c] sits at x = generateBounds.x + c.
    /// </summary>
    private struct Column { public int startY, endY; }
}
