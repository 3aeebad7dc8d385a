/*
 * Drives the player on a beat grid. PlayerMove takes a direction per beat and steps one 16-unit
 * cell if CollisionManager allows it; otherwise FlashPlayer penalises the miss. After a step it
 * handles the tile entered (stage clear, item pickup, enemy trigger) and offers adjacent doors to
 * the owned keys. It then refreshes the sprite pair for owned items 5 and 6 and plays a sound per
 * direction. While a flash coroutine runs, the rigor flag makes PlayerMove drop beats. Outside the
 * game, Update only swaps the walking frame.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public SpeedLineController speedLineController;
    public ArrowsController arrowsController;
    private Vector2 move = new Vector2(16, 16);
    private float interval = 0.5f;
    private UnityEngine.Sprite[] sprites;
    private SpriteRenderer spriteRenderer;
    private int currentSpritesNum;
    private RectTransform rectTransform;
    /// <summary>
    /// Set at the start and cleared at the end of each flash coroutine. If two flashes overlap, the
    /// first to finish clears it.
    /// </summary>
    private bool rigor;
    private StageController stageController;
    private SEController seSource;
    private float nextTime;

    private void Start()
    {
        sprites = Resources.LoadAll<UnityEngine.Sprite>("Sprite/Sprites");
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        // Sprites 0 to 7 form four even/odd frame pairs, one per equipment set. 1 is the odd frame
        // of the no-equipment pair.
        changeSprite(1);
        rectTransform = GetComponent<RectTransform>();
        stageController = FindObjectOfType<StageController>();
        seSource = FindObjectOfType<SEController>();
        nextTime = Time.time;
    }

    private void Update()
    {
        if (StageState.InGame == false)
        {
            if (Time.time > nextTime)
            {
                WalkingPlayer();
                nextTime += interval;
            }
        }
    }

    private void changeSprite(int _num)
    {
        spriteRenderer.sprite = sprites[_num];
        currentSpritesNum = _num;
    }

    public void WalkingPlayer()
    {
        // E.g. frame 3 goes to 2 and 2 goes to 3, staying inside one equipment pair.
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(currentSpritesNum + 1);
        }
        else
        {
            changeSprite(currentSpritesNum - 1);
        }
    }

    public void ChangeEquipment()
    {
        // Item 5 alone selects pair 2/3, item 6 alone pair 4/5, both together 6/7, and neither
        // 0/1. Each Equipment method keeps the current parity, so the walking frame is not reset.
        if (StageState.GetOwnedItem(5) == true && StageState.GetOwnedItem(6) == true)
        {
            EquipmentSwordShield();
        }
        else if (StageState.GetOwnedItem(5) == true && StageState.GetOwnedItem(6) == false)
        {
            EquipmentSword();
        }
        else if (StageState.GetOwnedItem(5) == false && StageState.GetOwnedItem(6) == true)
        {
            EquipmentShield();
        }
        else
        {
            EquipmentNone();
        }
    }

    private void EquipmentNone()
    {
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(0);
        }
        else
        {
            changeSprite(1);
        }
    }

    private void EquipmentSword()
    {
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(2);
        }
        else
        {
            changeSprite(3);
        }
    }

    private void EquipmentShield()
    {
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(4);
        }
        else
        {
            changeSprite(5);
        }
    }

    private void EquipmentSwordShield()
    {
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(6);
        }
        else
        {
            changeSprite(7);
        }
    }

    public void DisabledArrows()
    {
        arrowsController.DisabledArrows();
    }

    public void DamageFlashPlayer(float _flashTime)
    {
        StartCoroutine(coDamageFlashPlayer(_flashTime));
    }

    private IEnumerator coDamageFlashPlayer(float flashTime)
    {
        rigor = true;
        float startTime = Time.time;
        float currentTime = 0.0f;
        arrowsController.DisabledArrows();

        // currentTime starts at 0, so the first pass always runs. Toggling every twelfth of
        // flashTime gives about 12 blinks, and the arrows stay hidden afterwards.
        while (startTime + flashTime >= currentTime)
        {
            spriteRenderer.enabled = !spriteRenderer.enabled;
            yield return new WaitForSeconds(flashTime / 12);
            currentTime = Time.time;
        }

        // Visibility is forced back on, since an odd number of toggles would leave the player
        // hidden.
        spriteRenderer.enabled = true;
        rigor = false;
    }

    public void FlashPlayer(float _eighthNote)
    {
        // Flashes for two eighth notes, e.g. 0.25 s gives 0.5 s with a toggle every 0.0625 s.
        StartCoroutine(coFlashPlayer(_eighthNote * 2));
    }

    private IEnumerator coFlashPlayer(float flashTime)
    {
        rigor = true;
        float startTime = Time.time;
        float currentTime = 0.0f;
        seSource.PlaySE("SE_壁");
        arrowsController.DisabledArrows();

        while (startTime + flashTime >= currentTime)
        {
            spriteRenderer.enabled = !spriteRenderer.enabled;
            yield return new WaitForSeconds(flashTime / 8);
            currentTime = Time.time;
        }

        // Arrows come back unless the player died during the flash. Any such flash also rules out
        // a no-miss clear.
        if (StageState.PlayerDead == false)
        {
            arrowsController.EnableArrows();
        }

        spriteRenderer.enabled = true;
        StageState.NoMissClear = false;
        rigor = false;
    }

    public void PlayerMove(int _beatNum, float _eighthNote)
    {
        Vector2 nowPosition = rectTransform.localPosition;

        // During a flash the beat is dropped with no further penalty. Otherwise a blocked
        // direction, or Move.Non (-1), falls to the else branch.
        if (rigor)
        {
            return;
        }
        else if (!CollisionManager.CollisionCheck(
                     PositionConverter.TransformToSpriteX(nowPosition.x),
                     PositionConverter.TransformToSpriteY(nowPosition.y),
                     _beatNum,
                     true
                 ) && _beatNum != (int)Move.Non)
        {
            switch (_beatNum)
            {
                case (int)Move.Up:
                    nowPosition.y += move.y;
                    break;

                case (int)Move.Down:
                    nowPosition.y -= move.y;
                    break;

                case (int)Move.Right:
                    nowPosition.x += move.x;
                    break;

                case (int)Move.Left:
                    nowPosition.x -= move.x;
                    break;

                default:

                    break;
            }

            // The step is committed before the tile handling below, so spritesProcess and the
            // neighbour checks use the new cell.
            rectTransform.localPosition = nowPosition;
            speedLineController.EnableLine(_beatNum, _eighthNote);
            StageState.PlayerMoved = true;

            // The cell just entered is handled first, so an item picked up here is counted by
            // ChangeEquipment further down.
            spritesProcess(PositionConverter.TransformToSpriteX(nowPosition.x),
                PositionConverter.TransformToSpriteY(nowPosition.y));

            // Door checks are off, so only the collision table decides which neighbours to try,
            // and every open neighbour is tried, not just the one in the step's direction. The +16
            // on y reaches grid row y-1, the same neighbour CollisionManager uses for direction 0.
            if (!CollisionManager.CollisionCheck(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y), (int)CollisionDir.Down, false))
            {
                nextSpritesProcess(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y + 16));
            }

            if (!CollisionManager.CollisionCheck(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y), (int)CollisionDir.Up, false))
            {
                nextSpritesProcess(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y - 16));
            }

            if (!CollisionManager.CollisionCheck(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y), (int)CollisionDir.Right, false))
            {
                nextSpritesProcess(PositionConverter.TransformToSpriteX(nowPosition.x + 16),
                    PositionConverter.TransformToSpriteY(nowPosition.y));
            }

            if (!CollisionManager.CollisionCheck(PositionConverter.TransformToSpriteX(nowPosition.x),
                    PositionConverter.TransformToSpriteY(nowPosition.y), (int)CollisionDir.Left, false))
            {
                nextSpritesProcess(PositionConverter.TransformToSpriteX(nowPosition.x - 16),
                    PositionConverter.TransformToSpriteY(nowPosition.y));
            }

            // Runs after spritesProcess, so an item just collected shows in the sprite at once.
            ChangeEquipment();

            switch (_beatNum)
            {
                case (int)Move.Up:
                    seSource.PlaySE("SE_1キック");
                    break;

                case (int)Move.Down:
                    seSource.PlaySE("SE_2ハット");
                    break;

                case (int)Move.Right:
                    seSource.PlaySE("SE_3スネア");
                    break;

                case (int)Move.Left:
                    seSource.PlaySE("SE_4タム");
                    break;

                default:
                    break;
            }
        }
        else
        {
            // A blocked or missing move costs a flash: beats are ignored for its length and
            // NoMissClear is cleared.
            FlashPlayer(_eighthNote);
        }
    }

    private void spritesProcess(int _x, int _y)
    {
        int spriteID = SpritesManager.GetSpritesID(_x, _y);
        switch (spriteID)
        {
            // Tiles 1 to 8 clear the stage. Tiles 33 to 39 set owned items 0 to 6, e.g. tile 35
            // sets item 2. Tile 53 activates the enemy.
            case var _spriteID when _spriteID >= (int)Sprite.clearFlag1 && _spriteID <= (int)Sprite.clearFlag8:
                stageController.StageClear();
                break;

            case var _spriteID when _spriteID >= (int)Sprite.item1 && _spriteID <= (int)Sprite.item7:
                StageState.SetOwnedItem(_spriteID - (int)Sprite.item1, true);
                stageController.ItemDespawn(_spriteID);
                break;

            case (int)Sprite.newBGM:
                stageController.ActivateEnemy();
                break;

            default:
                break;
        }

        // Every tile stepped on is set to 0 afterwards, so a clear, a pickup or the enemy trigger
        // fires once per tile.
        SpritesManager.SetSpritesID(_x, _y, 0);
    }

    private void nextSpritesProcess(int _x, int _y)
    {
        int spriteID = SpritesManager.GetSpritesID(_x, _y);
        switch (spriteID)
        {
            // Each door, closed or Open, needs the item at its colour's position: red 0, yellow 1,
            // green 2, blue 3, purple 4. doorGaming also uses 0, so item1 (tile 33) opens the red
            // doors and doorGaming.
            case (int)Sprite.doorRed:
                if (StageState.GetOwnedItem(0)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorYellow:
                if (StageState.GetOwnedItem(1)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorGreen:
                if (StageState.GetOwnedItem(2)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorBlue:
                if (StageState.GetOwnedItem(3)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorPurple:
                if (StageState.GetOwnedItem(4)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorRedOpen:
                if (StageState.GetOwnedItem(0)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorYellowOpen:
                if (StageState.GetOwnedItem(1)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorGreenOpen:
                if (StageState.GetOwnedItem(2)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorBlueOpen:
                if (StageState.GetOwnedItem(3)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorPurpleOpen:
                if (StageState.GetOwnedItem(4)) stageController.DoorDespawn(spriteID);
                break;

            case (int)Sprite.doorGaming:
                if (StageState.GetOwnedItem(0)) stageController.DoorDespawn(spriteID);
                break;

            default:
                break;
        }
    }

    public void DeadPlayer()
    {
        // Sprite 38 lies outside the 0 to 7 equipment pairs.
        changeSprite(38);
    }

    /// <summary>
    /// Move directions as TimeKeeper numbers the beats; Non is its -1 for a miss.
    /// </summary>
    public enum Move
    {
        Non = -1,
        /// <summary>
        /// Up to Left use CollisionManager's direction numbers, so PlayerMove passes the beat
        /// number to CollisionCheck as is. 0 and 1 move the transform's y up and down.
        /// </summary>
        Up = 0,
        Down = 1,
        Right = 2,
        Left = 3
    }

    /// <summary>
    /// CollisionManager's direction numbers, named for the side of the player that is checked.
    /// </summary>
    public enum CollisionDir
    {
        /// <summary>
        /// Down = 0 is the check PlayerMove pairs with y + 16, i.e. grid row y-1, the row Move.Up
        /// (also 0) steps into.
        /// </summary>
        Down = 0,
        Up = 1,
        Right = 2,
        Left = 3
    }

    /// <summary>
    /// Tile IDs of the stage map's sprite layer.
    /// </summary>
    public enum Sprite
    {
        /// <summary>
        /// Unnumbered members count up from the one before, so doors run 17 to 27 and items 33 to
        /// 39. These are the ranges CollisionManager and spritesProcess test.
        /// </summary>
        clearFlag1 = 1, clearFlag2, clearFlag3, clearFlag4, clearFlag5, clearFlag6, clearFlag7, clearFlag8,
        doorRed = 17, doorYellow, doorGreen, doorBlue, doorPurple,
        doorRedOpen, doorYellowOpen, doorGreenOpen, doorBlueOpen, doorPurpleOpen, doorGaming,
        item1 = 33, item2, item3, item4, item5, item6, item7,
        newBGM = 53
    }
}
