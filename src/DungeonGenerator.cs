/*
 * Builds a grid dungeon outward from the starting room on Awake. Initialize clears the children,
 * makes four rotated, inactive copies of each prefab, and seeds a stack with the start position.
 * CreateRooms pops positions and adds neighbors until the target count is reached, then seals the
 * remaining open positions using all variants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonGenerator : MonoBehaviour
{
    public DungeonRoom startingRoom;

    public DungeonRoom[] roomPrefabs;

    public DungeonRoom[] bossRooms;

    public Vector2 roomScale;

    public int targetRoomCount = 20;
    public int N;

    private DungeonRoom[] openRooms;

    private DungeonRoom[] roomVariants;

    private List<GridPosition> rooms;

    private Stack<GridPosition> processing;

    private void Initialize()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        if (startingRoom.transform.localEulerAngles.y != 0f)
        {
            Debug.LogWarning("Starting room is at a non-zero rotation. Zeroing.");
            startingRoom.transform.rotation = Quaternion.identity;
        }
        // Slot i*4+j holds prefab i turned j quarter turns; for example, prefab 2 at 270 degrees
        // sits at 11.
        roomVariants = new DungeonRoom[roomPrefabs.Length * 4];
        for (int i = 0; i < roomPrefabs.Length; i++)
        {
            DungeonRoom prefab = roomPrefabs[i];
            for (int j = 0; j < 4; j++)
            {
                DungeonRoom variant = Instantiate(prefab, transform);
                variant.transform.localEulerAngles = new Vector3(0f, j * 90, 0f);
                // The connection flags are rotated by the same index as the model, so they stay
                // aligned with the turned geometry.
                variant.connections = variant.connections.Rotate(DirectionUtils.RotationEnums[j]);
                variant.gameObject.SetActive(false);
                roomVariants[i * 4 + j] = variant;
            }
        }
        // Only variants with two or more connections are used while growing, so each added room
        // can still be expanded further.
        openRooms = roomVariants.Where(x => x.connections.Count() > 1).ToArray();
        rooms = new List<GridPosition>
            {
                new GridPosition
                {
                    position = Vector2Int.zero,
                    roomPrefab = startingRoom,
                }
            };
        processing = new Stack<GridPosition>();
        processing.Push(rooms[0]);
    }

    private void Awake()
    {
        CreateRooms(targetRoomCount);
    }

    public void CreateRooms(int targetRoomCount)
    {
        Initialize();
        // Growth stops early if the stack empties before targetRoomCount rooms exist.
        while (rooms.Count < targetRoomCount && processing.Count > 0)
        {
            // The boss flag is true only when rooms.Count is one below the target, for example 19
            // with the default of 20, and it applies to every room added in that call.
            AddRoom(processing.Pop(), openRooms, false, rooms.Count == targetRoomCount - 1);
        }
        while (processing.Count > 0)
        {
            AddRoom(processing.Pop(), roomVariants, true);
        }
    }
    
    private void AddRoom(GridPosition source, DungeonRoom[] roomTypes, bool forceSeal, bool isBossRoom = false)
    {
        List<GridPosition> added = source.AddNeighbors(rooms, roomTypes, forceSeal);
        rooms.AddRange(added);
        foreach (GridPosition item in added)
        {
            processing.Push(item);
            item.CreatePrefab(transform, roomScale, isBossRoom);
        }
        // N holds only the size of the most recent batch.
        N = added.Count;
    }
}
