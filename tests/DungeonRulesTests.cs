/*
 * Tests the grid rules behind dungeon building: how Direction flag sets are counted, turned into
 * vectors, rotated and inverted, and how GridPosition.AddNeighbors picks a prefab for the empty
 * cell beside a source so that it fits the doors and walls of rooms already placed. The rooms are
 * bare GameObjects with a DungeonRoom component, so no scene is loaded.
 */
using UnityEngine;

public class DungeonRulesTests
{
    [Fact]
    public void DirectionUtilsCountsTurnsAndInverts()
    {
        Assert.Equal(0, Direction.None.Count());
        // Count gives the number of set flags, so two doors give 2 and all four give 4.
        Assert.Equal(2, (Direction.Up | Direction.Left).Count());
        Assert.Equal(4, (Direction.Up | Direction.Right | Direction.Down | Direction.Left).Count());

        Assert.Equal(Vector2Int.up, Direction.Up.AsVector());
        Assert.Equal(Vector2Int.left, Direction.Left.AsVector());
        // A set of two directions has no single vector, so AsVector yields zero.
        Assert.Equal(Vector2Int.zero, (Direction.Up | Direction.Left).AsVector());

        // Steps turn clockwise: Up turned by 90 becomes Right, and turned by 270 becomes Left.
        Assert.Equal(Direction.Right, Direction.Up.Rotate(Rotation._90));
        Assert.Equal(Direction.Up, DirectionUtils.Rotate(Direction.Left));
        Assert.Equal(Direction.Left, Direction.Right.Rotate(Rotation._180));
        Assert.Equal(Direction.Left, Direction.Up.Rotate(Rotation._270));
        // A negative count turns counterclockwise, and each flag turns on its own: Up goes to Left
        // and Right goes to Up, giving Up | Left.
        Assert.Equal(Direction.Up | Direction.Left, DirectionUtils.Rotate(Direction.Up | Direction.Right, -1));
        // Whole turns cancel out, so counts of 4 and -8 both leave the set unchanged.
        Assert.Equal(Direction.Down, DirectionUtils.Rotate(Direction.Down, 4));
        Assert.Equal(Direction.Down | Direction.Right, DirectionUtils.Rotate(Direction.Down | Direction.Right, -8));

        Assert.Equal(Direction.Down, Direction.Up.Inverse());
        Assert.Equal(Direction.Left, Direction.Right.Inverse());
    }

    [Fact]
    public void AddNeighborsAnswersDoorsRespectsWallsSealsAndSkipsTakenCells()
    {
        GridPosition source = Cell(0, 0, Direction.Right);
        DungeonRoom[] prefabs = { Room(Direction.Up), Room(Direction.Left), Room(Direction.Left | Direction.Right), Room(Direction.Left | Direction.Up) };

        // A neighbour's door must be answered: only rooms with a Left door fit at (1, 0).
        for (int i = 0; i < 20; i++)
        {
            // Three of the four prefabs have a Left door, and the 20 repeats check that every pick
            // is one of them.
            GridPosition added = Assert.Single(source.AddNeighbors(new List<GridPosition> { source }, prefabs, false));
            Assert.Equal(new Vector2Int(1, 0), added.position);
            Assert.True(added.roomPrefab.connections.HasFlag(Direction.Left));
        }

        // A neighbour's wall is respected: the room at (2, 0) has no Left door.
        List<GridPosition> walled = new List<GridPosition> { source, Cell(2, 0, Direction.Up) };
        for (int i = 0; i < 20; i++)
            Assert.False(Assert.Single(source.AddNeighbors(walled, prefabs, false)).roomPrefab.connections.HasFlag(Direction.Right));

        // Walls on two sides are both respected, and a cell that no room fits stays empty.
        List<GridPosition> twoWalls = new List<GridPosition> { source, Cell(2, 0, Direction.Up), Cell(1, 1, Direction.Up) };
        for (int i = 0; i < 20; i++)
            Assert.Equal(Direction.Left, Assert.Single(source.AddNeighbors(twoWalls, prefabs, false)).roomPrefab.connections);
        Assert.Empty(source.AddNeighbors(twoWalls, new[] { Room(Direction.Left | Direction.Up) }, false));

        // Sealing opens only the doors that neighbours point at.
        for (int i = 0; i < 20; i++)
            Assert.Equal(Direction.Left, Assert.Single(source.AddNeighbors(new List<GridPosition> { source }, prefabs, true)).roomPrefab.connections);

        // A taken cell is skipped.
        Assert.Empty(source.AddNeighbors(new List<GridPosition> { source, Cell(1, 0, Direction.Up) }, prefabs, false));
    }

    private static DungeonRoom Room(Direction doors)
    {
        DungeonRoom room = new GameObject("Room").AddComponent<DungeonRoom>();
        room.connections = doors;
        return room;
    }

    /// <summary>
    /// Places a new room with the given doors at grid cell (x, y).
    /// </summary>
    private static GridPosition Cell(int x, int y, Direction doors) => new GridPosition { position = new Vector2Int(x, y), roomPrefab = Room(doors) };
}
