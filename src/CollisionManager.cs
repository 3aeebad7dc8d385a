/*
 * Answers whether a one-cell move from a tile in a 16-column grid is blocked. CollisionCheck reads
 * the tile's code from CollisionArray through GetCollisionID. For the codes it lists, any
 * direction missing from that code's case is blocked outright. Listed directions, and every code
 * it does not list, fall through to doorCheck, which can still block the move when the
 * neighbouring cell of the sprite layer holds an ID from 17 to 27. CollisionDirectionCount counts
 * a cell's open directions through CollisionCheck. CollisionArray must be assigned before any
 * call.
 */
using UnityEngine;

public static class CollisionManager
{
    /// <summary>
    /// Row-major grid with 16 cells per row, shared by every caller through the static property.
    /// </summary>
    private static int[] collisionArray;

    public static int[] CollisionArray
    {
        get { return collisionArray; }
        set { collisionArray = value; }
    }

    public static int GetCollisionID(int _x, int _y)
    {
        // E.g. cell (3, 2) reads index 3 + 2*16 = 35. An x beyond 15 wraps into the next row, and
        // an index outside the array throws.
        int tempIndex = _x + (_y*16);
        return CollisionArray[tempIndex];
    }

    /// <summary>
    /// Returns true when the move is blocked and false when it is open. With _doorCheck false, only
    /// the tile code decides.
    /// </summary>
    public static bool CollisionCheck(int _x, int _y, int _direction, bool _doorCheck)
    {
        int collision = GetCollisionID(_x, _y);

        switch (collision)
        {
            // In each listed code, a direction without its own case leaves the switch and reaches
            // the final return true, so it is blocked whatever the neighbour holds.
            case 0x41:
                if (_direction == 2)
                {
                    return doorCheck(_x, _y, _direction, _doorCheck);
                }

                break;

            case 0x42:
                switch (_direction)
                {
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                }
                break;

            case 0x43:
                if (_direction == 3)
                {
                    return doorCheck(_x, _y, _direction, _doorCheck);
                }

                break;

            case 0x51:
                switch (_direction)
                {
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x52:
                switch (_direction)
                {
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x53:
                switch (_direction)
                {
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x54:
                if (_direction == 1)
                {
                    return doorCheck(_x, _y, _direction, _doorCheck);
                }
                break;

            case 0x61:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x62:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x63:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x64:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 1:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x71:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x72:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 2:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x73:
                switch (_direction)
                {
                    case 0:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                    case 3:
                        return doorCheck(_x, _y, _direction, _doorCheck);
                        break;
                }
                break;

            case 0x74:
                if (_direction == 0)
                {
                    return doorCheck(_x, _y, _direction, _doorCheck);
                }
                break;

            // A code not listed is open in every direction unless doorCheck finds an ID from 17 to
            // 27 beside it. This also covers direction values outside 0 to 3, which doorCheck
            // treats like 3.
            default:
                return doorCheck(_x, _y, _direction, _doorCheck);
        }

        return true;
    }

    public static int CollisionDirectionCount(int _x, int _y)
    {
        // Doors count as blocking here. EnemyController uses a result of 1 to spot a cell with a
        // single exit.
        int tempCount = 0;
        for (int i = 0; i <= 3; i++)
        {
            if (!CollisionCheck(_x, _y, i, true))
            {
                tempCount++;
            }
        }

        return tempCount;
    }

    private static bool doorCheck(int _x, int _y, int _direction, bool _doorCheck)
    {
        // With door checks off, every path that reaches this method ends open.
        if(!_doorCheck) return false;

        int SpriteID;
        // Directions map to neighbours as 0 to (x, y-1), 1 to (x, y+1), 2 to (x+1, y), and any
        // other value to (x-1, y). The neighbour coordinates are passed on unchecked.
        if (_direction == 0)
        {
            SpriteID = SpritesManager.GetSpritesID(_x, _y - 1);
        }
        else if(_direction == 1)
        {
            SpriteID = SpritesManager.GetSpritesID(_x, _y + 1);
        }
        else if (_direction == 2)
        {
            SpriteID = SpritesManager.GetSpritesID(_x + 1, _y);
        }
        else
        {
            SpriteID = SpritesManager.GetSpritesID(_x - 1, _y);
        }

        // 17 to 27 are the doorRed to doorGaming values of PlayerController.Sprite, so every door
        // tile, the Open ones included, blocks the move.
        if (SpriteID >= 17 && SpriteID <= 27)
        {
            return true;
        }

        return false;
    }
}
