/*
 * A grid cell paired with the room prefab chosen for it, used to grow a dungeon layout outward.
 * AddNeighbors visits each side this cell's room opens on and, for each empty cell there, randomly
 * picks a prefab whose openings agree with the rooms already placed around that cell. It only
 * reads positions and returns the new cells, so the caller must add them to the list before later
 * calls can see them. CreatePrefab later spawns the chosen room and swaps the stored prefab for
 * the spawned instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GridPosition
{
    public Vector2Int position;
    public DungeonRoom roomPrefab;

    /// <summary>
    /// Grid x maps to world x and grid y to world z; cell (2,3) with a scale of (10,10) lands at
    /// (20,0,30). Afterwards roomPrefab holds the instance rather than the asset.
    /// </summary>
    public void CreatePrefab(Transform parent, Vector2 roomScale, bool isBossRoom)
    {
        Vector3 pos = new Vector3(position.x * roomScale.x, 0, position.y * roomScale.y);

        var instantiated = GameObject.Instantiate(roomPrefab, parent);
        // Activating the instance shows it even if the prefab asset was saved inactive.
        instantiated.gameObject.SetActive(true);
        instantiated.transform.position = pos;
        roomPrefab = instantiated;
        roomPrefab.isBossRoom = isBossRoom;
    }

    /// <summary>
    /// Passed by ref so the search inputs and the collected output travel through the helper calls
    /// as one value.
    /// </summary>
    private struct NeighborContext
    {
        public List<GridPosition> positions;
        public DungeonRoom[] prefabs;
        public bool sealRooms;
        public List<GridPosition> added;
    }

    private static bool TryGetGridAtPosition(Vector2Int position, out GridPosition grid, ref NeighborContext context)
    {
        // This is a linear search of the list and yields null when no cell occupies the position.
        grid = context.positions.Find(x => x.position == position);
        return grid != null;
    }

    private struct NewConnectionsContext
    {
        public Vector2Int position;
        public Direction[] directions;
    }

    /// <summary>
    /// Slot 0 gathers sides facing placed neighbors that are closed toward this cell, and slot 1
    /// gathers sides whose neighbor opens toward it. Each direction is visited once, so the XOR
    /// only sets bits.
    /// </summary>
    private static Direction[] GrabAvailableDirections(Vector2Int position, ref NeighborContext context)
    {
        NewConnectionsContext con;
        con.position = position;
        con.directions = new Direction[2];

        SortDirection(Direction.Up, ref context, ref con);
        SortDirection(Direction.Down, ref context, ref con);
        SortDirection(Direction.Left, ref context, ref con);
        SortDirection(Direction.Right, ref context, ref con);

        return con.directions;
    }

    private static void SortDirection(Direction direction, ref NeighborContext context, ref NewConnectionsContext con)
    {
        if (TryGetGridAtPosition(con.position + direction.AsVector(), out var grid, ref context))
        {
            // Inverse gives the neighbor's side that faces back toward this cell.
            if (!grid.roomPrefab.connections.HasFlag(direction.Inverse()))
                con.directions[0] ^= direction;
            else
                con.directions[1] ^= direction;
        }
    }

    /// <summary>
    /// Returns null when the cell is already taken, so a room is never placed twice on one cell, or
    /// when no prefab fits it.
    /// </summary>
    private static GridPosition AddNeighbor(Vector2Int position, ref NeighborContext context)
    {
        if (TryGetGridAtPosition(position, out _, ref context))
            return null;

        Direction[] directions = GrabAvailableDirections(position, ref context);
        List<GridPosition> availablePositions = new List<GridPosition>();

        // 0 = Direction align
        // 1 = Dead ends

        foreach (var prefab in context.prefabs)
        {
            // A prefab is skipped if it opens toward any neighbor that is closed toward it; if the
            // left neighbor lacks Right, every prefab with Left is rejected.
            if (directions[0] != Direction.None && (prefab.connections & directions[0]) != Direction.None)
                continue;
            // With sealRooms, the opening count must equal the number of neighbors opening inward,
            // so together with the next check the openings are exactly those, with none toward
            // empty cells.
            if (context.sealRooms)
                if (prefab.connections.Count() != directions[1].Count())
                    continue;
            // Every neighbor opening toward this cell must be met. HasFlag with None is true, so
            // with no such neighbors this check passes.
            if (!prefab.connections.HasFlag(directions[1]))
                continue;

            availablePositions.Add(new GridPosition()
            {
                roomPrefab = prefab,
                position = position
            });
        }

        // Random.Range with int arguments excludes the upper bound. If no prefab fits, the cell
        // stays empty.
        if (availablePositions.Count == 0)
            return null;
        int next = Random.Range(0, availablePositions.Count);
        return availablePositions[next];
    }

    private static void AddIfNotNull(GridPosition value, ref NeighborContext context)
    {
        if (value != null)
            context.added.Add(value);
    }

    /// <param name="positions">The list of positions to 
    ///                         compare against when finding how many possible neighbors.</param>
    /// <returns>What current neighbors were added (new)</returns>
    public List<GridPosition> AddNeighbors(List<GridPosition> positions, DungeonRoom[] prefabs, bool sealRooms)
    {
        NeighborContext context;
        context.positions = positions;
        context.prefabs = prefabs;
        context.sealRooms = sealRooms;
        context.added = new List<GridPosition>();

        // Sides are tried in the order Right, Up, Left, Down, which fixes the order of the random
        // draws.
        if (roomPrefab.connections.HasFlag(Direction.Right))
            AddIfNotNull(AddNeighbor(position + Vector2Int.right, ref context), ref context);
        if (roomPrefab.connections.HasFlag(Direction.Up))
            AddIfNotNull(AddNeighbor(position + Vector2Int.up, ref context), ref context);
        if (roomPrefab.connections.HasFlag(Direction.Left))
            AddIfNotNull(AddNeighbor(position + Vector2Int.left, ref context), ref context);
        if (roomPrefab.connections.HasFlag(Direction.Down))
            AddIfNotNull(AddNeighbor(position + Vector2Int.down, ref context), ref context);

        return context.added;
    }

    /// <summary>
    /// The copy shares the same roomPrefab reference, while position, a struct, is independent.
    /// </summary>
    public GridPosition Clone() =>
        new GridPosition()
        {
            roomPrefab = roomPrefab,
            position = position,
        };
}
