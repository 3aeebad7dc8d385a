/*
 * Shows StageState.Star once, at Start, as up to four charset sprites indexed by digit value.
 * Renderers for digits above the number's length keep whatever sprite they already had.
 */
using UnityEngine;

public class PossessionStarController : MonoBehaviour {

	public SpriteRenderer FirstDigitRenderer,		// 1桁目
						SecondDigitRenderer,	// 2桁目
						ThirdDigitRenderer,		// 3桁目
						FouthDigitRenderer;		// 4桁目

	private int star;							// 所持スター

	private Sprite[] charset;					// キャラセットスプライト

	// Use this for initialization
	void Start () 
	{

		// 初期化
		charset = Resources.LoadAll<Sprite>("Sprite/Charset");
		star = StageState.Star;

		FirstDigitRenderer.sprite = charset[star % 10];

		int starSecondDigit = star % 100;

		// For 57 this gives first digit charset[7] and second digit charset[5], while the third
		// and fourth renderers are skipped because 57 is below 100.
		if(star >= 10 || starSecondDigit/10 != 0){
			SecondDigitRenderer.sprite = charset[starSecondDigit/10];
		}

		int starThirddDigit = star % 1000;

		if(star >= 100 || starThirddDigit/100 != 0){
			ThirdDigitRenderer.sprite = charset[starThirddDigit/100];
		}

		if(star >= 1000 || star / 1000 != 0){
			FouthDigitRenderer.sprite = charset[star/1000];
		}
	
	}
}
