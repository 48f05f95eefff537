/// <summary>the tile type we paint.</summary>
public enum SegmentType
{
    DOOR,
    WALL,
    /// <summary>
    /// NONE marks a cell that should not be painted.
    /// </summary>
    NONE,
}
