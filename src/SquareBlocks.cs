/// <summary>
/// Holds a square's block type, obstacle type and item type together.
/// </summary>
public class SquareBlocks
{
    public SquareTypes Block, Obstacle;
    public ItemsTypes ItemType;
}
