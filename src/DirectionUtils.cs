/*
 * Extension helpers for Direction flags: counting the set directions, mapping a single direction
 * to a grid vector, inverting, and rotating by quarter turns as a circular shift of the low four
 * bits.
 */
using System;
using UnityEngine;

public static class DirectionUtils
{
    /// <summary>
    /// The index is the number of quarter turns, and DungeonGenerator turns variant j by j*90
    /// degrees using this index.
    /// </summary>
    public static readonly Rotation[] RotationEnums = new Rotation[]
    {
        Rotation._0,
        Rotation._90,
        Rotation._180,
        Rotation._270
    };

    public static int Count(this Direction dir)
    {
        int count = 0;
        if (dir.HasFlag(Direction.Up))
        {
            count++;
        }
        if (dir.HasFlag(Direction.Right))
        {
            count++;
        }
        if (dir.HasFlag(Direction.Down))
        {
            count++;
        }
        if (dir.HasFlag(Direction.Left))
        {
            count++;
        }
        return count;
    }

    public static Vector2Int AsVector(this Direction direction)
    {
        return direction switch
        {
            Direction.Up => Vector2Int.up, 
            Direction.Down => Vector2Int.down, 
            Direction.Left => Vector2Int.left, 
            Direction.Right => Vector2Int.right, 
            _ => Vector2Int.zero, 
        };
    }

    public static Direction Rotate(this Direction direction, Rotation rotation)
    {
        return rotation switch
        {
            Rotation._90 => Rotate(direction), 
            Rotation._180 => Rotate(direction, 2), 
            Rotation._270 => Rotate(direction, 3), 
            _ => direction, 
        };
    }

    public static Direction Inverse(this Direction direction)
    {
        return direction switch
        {
            Direction.Up => Direction.Down, 
            Direction.Down => Direction.Up, 
            Direction.Left => Direction.Right, 
            Direction.Right => Direction.Left, 
            _ => (Direction)(~(int)direction), 
        };
    }

    public static Direction Rotate(Direction inEnum, int positions = 1)
    {
        if (positions == 0)
        {
            return inEnum;
        }
        // C# % keeps the sign, so -5 % 4 is -1, which the right-shift branch handles.
        positions %= 4;
        if (positions > 0)
        {
            // Bits shifted past the fourth wrap into the low end. For example, 0b1000 shifted by 1
            // gives 16 | 1, which the mask reduces to 0b0001.
            return (Direction)(((uint)inEnum << positions | ((uint)inEnum >> 4 - positions)) & 0xF);
        }
        if (positions < 0)
        {
            positions = Math.Abs(positions);
            return (Direction)(((uint)inEnum >> positions | ((uint)inEnum << 4 - positions)) & 0xF);
        }
        // Reached when positions is a nonzero multiple of 4; for example, 4 % 4 is 0.
        return inEnum;
    }
}
