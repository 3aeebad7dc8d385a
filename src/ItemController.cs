/*
 * Shows an item tile's picture. Start loads the sprite sheet and draws entry SpriteID - 2, so
 * SpriteID must be set before Start runs.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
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
        // E.g. item1 (33) draws sprites[31]. An ID below 2 gives a negative index and throws.
        spriteRenderer.sprite = sprites[spriteID - 2];
    }
}
