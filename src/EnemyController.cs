/*
 * Moves an enemy one 16-unit cell toward the player on beats. Outside the game, Update only swaps
 * its walking frame every 0.5 s. Each call to Move counts down a wait taken from StageInformation
 * and asks DirectionConsideration for a direction. The enemy steps only when the beat number
 * equals that direction, then the wait restarts.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public SpeedLineController speedLineController;
    public GameObject Player;
    public bool Free;
    private Vector2 move = new Vector2(16, 16);
    /// <summary>
    /// Holds the direction opposite the last step, so DirectionConsideration will not send the
    /// enemy straight back. The value -1 excludes nothing.
    /// </summary>
    private int beforeDirection = -1;
    private int nextDirection = -1;
    private float interval = 0.5f;
    private Sprite[] sprites;
    private SpriteRenderer spriteRenderer;
    private int currentSpritesNum;
    private RectTransform rectTransform;
    private StageController stageController;
    private int enemyWait;
    private int currentStageNum;
    private float nextTime;

    private void Awake()
    {
        currentStageNum = StageState.GetCurrentStageDataNumToInt();
        sprites = Resources.LoadAll<Sprite>("Sprite/Sprites");
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        changeSprite(9);
        rectTransform = GetComponent<RectTransform>();
        stageController = FindObjectOfType<StageController>();
        // The stage's wait is counted in Move calls times 4, e.g. a wait of 2 lets the enemy step
        // on the 8th call at the earliest.
        enemyWait = StageInformation.GetEnemyWait(currentStageNum) * 4;
        nextTime = Time.time;
    }

    private void Update()
    {
        if (StageState.InGame == false)
        {
            if (Time.time > nextTime)
            {
                Walking();
                // Advancing from the previous target rather than from Time.time keeps the 0.5 s
                // cadence steady.
                nextTime += interval;
            }
        }
    }

    private void changeSprite(int _num)
    {
        spriteRenderer.sprite = sprites[_num];
        currentSpritesNum = _num;
    }

    public void Walking()
    {
        // Frames come in even/odd pairs, so the starting frame 9 alternates with 8.
        if (currentSpritesNum % 2 == 0)
        {
            changeSprite(currentSpritesNum + 1);
        }
        else
        {
            changeSprite(currentSpritesNum - 1);
        }
    }

    public void Move(int _beatNum, float _eighthNote)
    {
        enemyWait--;
        // Once the count reaches 0 it stays at or below 0 until a step is taken, so each later
        // call tries again.
        if(enemyWait > 0) return;

        Vector2 nowPosition = rectTransform.localPosition;
        if (CollisionManager.CollisionDirectionCount(PositionConverter.TransformToSpriteX(nowPosition.x),
                PositionConverter.TransformToSpriteY(nowPosition.y)) == 1)
        {
            // At a cell with only one exit, forgetting the last direction lets the enemy turn back
            // out of a dead end.
            beforeDirection = -1;
        }
        nextDirection = DirectionConsideration.DirectionOfPlayer(nowPosition, stageController.GetPlayerPosition(), beforeDirection);

        if (_beatNum != nextDirection)
        {
            return;
        }

        switch (_beatNum)
        {
            case 0:
                nowPosition.y += move.y;
                beforeDirection = 1;
                break;

            case 1:
                nowPosition.y -= move.y;
                beforeDirection = 0;
                break;

            case 2:
                nowPosition.x += move.x;
                beforeDirection = 3;
                break;

            case 3:
                nowPosition.x -= move.x;
                beforeDirection = 2;
                break;

            default:

                break;
        }

        rectTransform.localPosition = nowPosition;
        speedLineController.EnableLine(_beatNum, _eighthNote);
        enemyWait = StageInformation.GetEnemyWait(currentStageNum) * 4;
    }
}
