/*
 * Converts between grid cells and local positions. One cell is 16 units, cell (0, 0) sits at
 * (-120, 248), and y grows downward in cells but upward in position. E.g. cell y 1 becomes 232,
 * which converts back to 1; the int cast truncates toward zero, so only grid-aligned positions
 * convert back exactly.
 */
using UnityEngine;

public static class PositionConverter
{
    private static float offsetX = -120.0f;
    private static float offsetY = 248.0f;

    public static float SpriteToTransformX(int _x)
    {
        return offsetX + (_x * 16);
    }

    public static float SpriteToTransformY(int _y)
    {
        return offsetY - (_y * 16);
    }

    public static int TransformToSpriteX(float _x)
    {
        return (int)((_x / 16) - (offsetX / 16));
    }

    public static int TransformToSpriteY(float _y)
    {
        return (int)(-(_y / 16) + (offsetY / 16));
    }
}
