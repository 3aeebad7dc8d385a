/*
 * Shows a door tile's picture. Start loads the sprite sheet and draws entry SpriteID + 3, so
 * SpriteID must be set before Start, and later changes are not redrawn.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    private int spriteID;
    private Sprite[] sprites;
    private SpriteRenderer spriteRenderer;

    public int SpriteID
    {
        get { return spriteID; }
        set { spriteID = value; }
    }

    private void Start()
    {
        sprites = Resources.LoadAll<Sprite>("Sprite/Sprites");
        spriteRenderer = this.GetComponent<SpriteRenderer>();

        changeSprite();
    }

    private void changeSprite()
    {
        // E.g. SpriteID 17 draws sprites[20].
        spriteRenderer.sprite = sprites[spriteID + 3];
    }
}
