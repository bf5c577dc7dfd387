/// <summary>
/// Holds the settings for one stretch of a generated level: its size and heading, how densely
/// zombies, mines, powerups and blockers appear, its fence layout, and whether it starts or ends
/// the level. A segment is filled either by the full constructor or by the empty constructor
/// followed by chained calls. Each chained call writes fields on the same instance and returns it,
/// so new LevelSegment().Generated(40, 5, 2, Direction.Any).Mines(0.2f).End() builds one segment. A
/// later call overwrites any fields an earlier call set. The nested enums and the FenceDefinition
/// struct describe the segment's kind, direction and fence ranges.
/// </summary>
public class LevelSegment
{
    public int length;

    public int width;

    public LevelSegment.Direction direction;

    public int widthVariance;

    public float zombieDensityModifier;

    public float mineDensityModifier;

    public float powerupDensityModifier;

    public LevelSegment.Kind kind;

    public int instantZombies;

    public float blockerDensity;

    public bool isStart;

    public bool isEnd;

    /// <summary>
    /// This default only survives when the empty constructor is used and Zombies is never called,
    /// since both the full constructor and Zombies overwrite it.
    /// </summary>
    public float maxZombieDifficulty = 0.01f;

    public int blockerDoodad = 1;

    public int customChunk = -1;

    public bool fence;

    public LevelSegment.FenceDefinition fences;

    public bool clearFences;

    public LevelSegment(int length, int width, int widthVariance, LevelSegment.Direction direction, float zombieDensity, float zombieDifficulty, float mineDensity, float powerupDensity, LevelSegment.Kind kind, int instantZombies, float blockerDensity)
    {
        // An Instant segment always stores length 0 whatever was passed (30 with Kind.Instant
        // stores 0), so it adds nothing to LevelSegmentPattern.Length.
        this.length = ((kind != LevelSegment.Kind.Instant) ? length : 0);
        this.width = width;
        this.widthVariance = widthVariance;
        this.direction = direction;
        this.zombieDensityModifier = zombieDensity;
        this.maxZombieDifficulty = zombieDifficulty;
        this.mineDensityModifier = mineDensity;
        this.powerupDensityModifier = powerupDensity;
        this.kind = kind;
        this.instantZombies = instantZombies;
        this.blockerDensity = blockerDensity;
    }

    /// <summary>
    /// No chained method sets kind, so a segment built this way keeps Kind.Gradient, the enum's
    /// first value.
    /// </summary>
    public LevelSegment()
    {
    }

    /// <summary>
    /// Unlike the full constructor, this stores length as given without the Instant rule.
    /// </summary>
    public LevelSegment Generated(int length, int width, int widthVariance, LevelSegment.Direction direction)
    {
        this.length = length;
        this.width = width;
        this.widthVariance = widthVariance;
        this.direction = direction;
        return this;
    }

    public LevelSegment CustomChunk(int customChunk)
    {
        this.customChunk = customChunk;
        return this;
    }

    public LevelSegment Zombies(float zombieDensity, float zombieDifficulty, int instantZombies)
    {
        this.zombieDensityModifier = zombieDensity;
        this.maxZombieDifficulty = zombieDifficulty;
        this.instantZombies = instantZombies;
        return this;
    }

    public LevelSegment Mines(float mineDensity)
    {
        this.mineDensityModifier = mineDensity;
        return this;
    }

    public LevelSegment Blockers(float blockerDensity)
    {
        // Uses doodad 1, the same value as the field's default, so this overload changes only the
        // density.
        return this.Blockers(blockerDensity, 1);
    }

    public LevelSegment Blockers(float blockerDensity, int doodad)
    {
        this.blockerDensity = blockerDensity;
        this.blockerDoodad = doodad;
        return this;
    }

    public LevelSegment Powerups(float powerupDensityModifier)
    {
        this.powerupDensityModifier = powerupDensityModifier;
        return this;
    }

    public LevelSegment Start()
    {
        this.isStart = true;
        return this;
    }

    public LevelSegment End()
    {
        this.isEnd = true;
        return this;
    }

    public LevelSegment Fence(int gapWidthMin, int gapWidthMax, int fenceWidthMin, int fenceWidthMax, int thicknessMin, int thicknessMax, int spacingMin, int spacingMax, LevelSegment.FenceDirection direction)
    {
        return this.Fence(gapWidthMin, gapWidthMax, fenceWidthMin, fenceWidthMax, thicknessMin, thicknessMax, spacingMin, spacingMax, direction, 1);
    }

    public LevelSegment Fence(int gapWidthMin, int gapWidthMax, int fenceWidthMin, int fenceWidthMax, int thicknessMin, int thicknessMax, int spacingMin, int spacingMax, LevelSegment.FenceDirection direction, int doodad)
    {
        // The struct is copied by value and replaces any earlier fence definition as a whole;
        // min/max pairs are stored as given with no check on their order.
        this.fences = new LevelSegment.FenceDefinition
        {
            gapWidthMin = gapWidthMin,
            gapWidthMax = gapWidthMax,
            fenceWidthMin = fenceWidthMin,
            fenceWidthMax = fenceWidthMax,
            thicknessMin = thicknessMin,
            thicknessMax = thicknessMax,
            spacingMin = spacingMin,
            spacingMax = spacingMax,
            direction = direction,
            doodad = doodad
        };
        this.fence = true;
        return this;
    }

    public LevelSegment ClearFences()
    {
        // Only the flag is set; the fence flag and fences keep whatever an earlier Fence call gave
        // them.
        this.clearFences = true;
        return this;
    }

    public enum Direction
    {
        Forwards,
        Sideways,
        Any,
        Turn,
        Straight,
        Leftwards,
        Rightwards
    }

    public enum Kind
    {
        Gradient,
        Instant,
        End
    }

    public struct FenceDefinition
    {
        public int gapWidthMin;

        public int gapWidthMax;

        public int fenceWidthMin;

        public int fenceWidthMax;

        public int thicknessMin;

        public int thicknessMax;

        public int spacingMin;

        public int spacingMax;

        public LevelSegment.FenceDirection direction;

        public int doodad;
    }

    public enum FenceDirection
    {
        Perpendicular,
        Parallel,
        NorthSouth,
        EastWest,
        Any
    }
}
