/*
 * Loads five sprite sheets from Resources once, in Awake, and hands out single sprites by index.
 */
using UnityEngine;

public class SpriteLoad : MonoBehaviour {
    Sprite[] sprites; //Sprites
    Sprite[] ground;  //Ground
    Sprite[] frames1; //Frames1
    Sprite[] frames2; //Frames2
    Sprite[] frames3; //Frames3

    /// <summary>
    /// Indexes are not checked, so a number outside a sheet throws IndexOutOfRangeException. Awake
    /// must have run first, or the array is still null.
    /// </summary>
    public Sprite Sprites ( int _num ) {
        return sprites[_num];
    }
    public Sprite Ground ( int _num ) {
        return ground[_num];
    }
    public Sprite Frames1( int _num ) {
        return frames1[_num];
    }
    public Sprite Frames2( int _num ) {
        return frames2[_num];
    }
    public Sprite Frames3( int _num ) {
        return frames3[_num];
    }

    void Awake () {
        sprites = Resources.LoadAll<Sprite> ( "Sprite/Sprites" );
        ground = Resources.LoadAll<Sprite>( "Tiles/Ground" );
        frames1 = Resources.LoadAll<Sprite>( "Tiles/Frames1" );
        frames2 = Resources.LoadAll<Sprite>( "Tiles/Frames2" );
        frames3 = Resources.LoadAll<Sprite>( "Tiles/Frames3" );
    }
}
