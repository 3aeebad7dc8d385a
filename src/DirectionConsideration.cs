/*
 * Chooses an enemy's next step toward the player. DirectionOfPlayer ranks the four directions by
 * where the player lies relative to the enemy. It then returns the first direction in that order
 * that is neither _beforeDirection nor blocked by CollisionManager with doors counted.
 */
using UnityEngine;

public static class DirectionConsideration
{
    public static int DirectionOfPlayer(Vector2 _enemyPosition, Vector2 _playerPosition, int _beforeDirection)
    {
        // Positive x means the player is to the right and positive y that the player is above.
        // This matches EnemyController, where direction 0 adds to y and direction 2 adds to x.
        Vector2 positionDifference = _playerPosition - _enemyPosition;
        int[] dirOrder;

        // プレイヤーと縦軸・横軸が被った時
        if (positionDifference.x == 0 && positionDifference.y > 0)
        {
            dirOrder = new[] { 0, 2, 3, 1 }; // PU
        }
        else if (positionDifference.x > 0 && positionDifference.y == 0)
        {
            dirOrder = new[] { 2, 0, 1, 3 }; // PR
        }
        else if (positionDifference.x == 0 && positionDifference.y < 0)
        {
            dirOrder = new[] { 1, 2, 3, 0 }; // PD
        }
        else if (positionDifference.x < 0 && positionDifference.y == 0)
        {
            dirOrder = new[] { 3, 0, 1, 2 }; // PL
        }
        else if (positionDifference.x > 0 && positionDifference.y > 0) // 第1象限
        {
            // E.g. a difference of (16, 48) gives x <= y and the order 2, 0, 1, 3.
            dirOrder = (positionDifference.x <= positionDifference.y) ? new[] { 2, 0, 1, 3 } : new[] { 2, 1, 0, 3 };
        }
        else if (positionDifference.x > 0 && positionDifference.y < 0) // 第4象限
        {
            dirOrder = (positionDifference.x >= positionDifference.y) ? new[] { 1, 2, 3, 0 } : new[] { 1, 3, 2, 0 };
        }
        else if (positionDifference.x < 0 && positionDifference.y < 0) // 第3象限
        {
            dirOrder = (positionDifference.x <= positionDifference.y) ? new[] { 3, 1, 0, 2 } : new[] { 3, 0, 1, 2 };
        }
        else if (positionDifference.x < 0 && positionDifference.y > 0) // 第2象限
        {
            dirOrder = (Mathf.Abs(positionDifference.x) >= positionDifference.y) ? new[] { 0, 3, 2, 1 } : new[] { 0, 2, 3, 1 };
        }
        else
        {
            Debug.Log("敵の移動アルゴリズムにて例外が発生しました 1-1");
            // Reached when both differences are zero, or when a component is NaN.
            dirOrder = new[] { 0, 1, 2, 3 };
        }

        for (int i = 0; i <= 3; i++)
        {
            if (_beforeDirection == dirOrder[i])
            {
                continue;
            }

            if (!CollisionManager.CollisionCheck
            (
                PositionConverter.TransformToSpriteX(_enemyPosition.x),
                PositionConverter.TransformToSpriteY(_enemyPosition.y),
                dirOrder[i],
                true
            ))
            {
                return dirOrder[i];
            }
        }

        // Every direction was skipped or blocked, so 0 is returned whether or not it is open.
        Debug.Log("敵の移動アルゴリズムにて例外が発生しました 1-2");
        return 0;
    }
}
