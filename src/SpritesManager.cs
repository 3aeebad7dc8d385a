public static class SpritesManager {
    static int[] spritesArray;

    /// <summary>
    /// Shared by every script. Each stage load replaces it with layer 0 of that stage's JSON.
    /// </summary>
    public static int[] SpritesArray {
        get { return spritesArray; }
        set { spritesArray = value; }
    }

    /// <summary>
    /// スプライトを取得
    /// </summary>
    /// <param name="_x">配列のX</param>
    /// <param name="_y">配列のY</param>
    /// <returns></returns>
    public static int GetSpritesID( int _x, int _y ) {
        // The map is stored row by row, 16 cells per row, e.g. (3, 2) gives 3 + 2 * 16 = 35.
        int number = _x + _y * 16;
        return SpritesArray[ number ];
    }

    /// <summary>
    /// スプライトを変更
    /// </summary>
    /// <param name="_x">変更するX</param>
    /// <param name="_y">変更するY</param>
    /// <param name="_spritesID">変更する数字</param>
    public static void SetSpritesID( int _x, int _y, int _spritesID ) {
        // Uses the same row-of-16 indexing as GetSpritesID.
        int number = _x + _y * 16;
        SpritesArray[ number ] = _spritesID;
    }
}
