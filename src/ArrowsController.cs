/*
 * Shows four direction arrows and lights one of them briefly on each beat. Start caches the four
 * renderers and the sprite sheet, then draws the idle arrows. FlashArrow's coroutine swaps one
 * arrow for a lit sprite and then restores the idle set. EnableArrows and DisabledArrows show or
 * hide all four together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowsController : MonoBehaviour
{
    public GameObject Up;
    public GameObject Down;
    public GameObject Right;
    public GameObject Left;

    private SpriteRenderer upSprite;
    private SpriteRenderer downSprite;
    private SpriteRenderer rightSprite;
    private SpriteRenderer leftSprite;
    /// <summary>
    /// Loaded once in Start, and every index below points into it, so Start must run before any
    /// other method here.
    /// </summary>
    private Sprite[] sprites;

    private void Start()
    {
        upSprite = Up.GetComponent<SpriteRenderer>();
        downSprite = Down.GetComponent<SpriteRenderer>();
        rightSprite = Right.GetComponent<SpriteRenderer>();
        leftSprite = Left.GetComponent<SpriteRenderer>();
        sprites = Resources.LoadAll<Sprite>("Sprite/Sprites");

        noneBeat();

        // The idle sprites are set in any case, but the arrows are made visible here only while in
        // game.
        if (StageState.InGame)
        {
            EnableArrows();
        }
    }

    public void FlashArrow(int _beatNum, float _eighthNote)
    {
        // The flash lasts one sixth of an eighth note, e.g. 0.3 s gives 0.05 s.
        StartCoroutine(coFlashArrow(_beatNum, _eighthNote / 6.0f));
    }

    private IEnumerator coFlashArrow(int _beatNum, float _flashTime)
    {
        // Beat numbers 0 to 3 light the up, down, right and left arrow. Any other value lights
        // none but still restores the idle set after the wait.
        switch (_beatNum)
        {
            case 0:
                firstBeat();
                break;
            case 1:
                secondBeat();
                break;
            case 2:
                thirdBeat();
                break;
            case 3:
                fourthBeat();
                break;
        }

        yield return new WaitForSeconds(_flashTime);
        // This resets all four arrows. A flash begun before an earlier flash's wait ends is
        // cleared when that earlier wait ends.
        noneBeat();
    }

    public void EnableArrows()
    {
        upSprite.enabled = true;
        downSprite.enabled = true;
        rightSprite.enabled = true;
        leftSprite.enabled = true;
    }

    public void DisabledArrows()
    {
        upSprite.enabled = false;
        downSprite.enabled = false;
        rightSprite.enabled = false;
        leftSprite.enabled = false;
    }

    private void noneBeat()
    {
        // EasyMode picks a different idle set. The lit sprites in the beat methods are the same in
        // both modes.
        if (StageState.EasyMode)
        {
            upSprite.sprite = sprites[52];
            downSprite.sprite = sprites[53];
            rightSprite.sprite = sprites[54];
            leftSprite.sprite = sprites[55];
        }
        else
        {
            upSprite.sprite = sprites[39];
            downSprite.sprite = sprites[40];
            rightSprite.sprite = sprites[41];
            leftSprite.sprite = sprites[42];
        }
    }

    private void firstBeat()
    {
        upSprite.sprite = sprites[43];
    }

    private void secondBeat()
    {
        downSprite.sprite = sprites[44];
    }

    private void thirdBeat()
    {
        rightSprite.sprite = sprites[45];
    }

    private void fourthBeat()
    {
        leftSprite.sprite = sprites[46];
    }
}
