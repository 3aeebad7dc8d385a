/*
 * Applies the same blink and steady-show rules as CursorFlash, but to a UI Image on the child
 * object named "Cursor" rather than to a sprite renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorImageFlash : MonoBehaviour {

	private bool cursorFlashEnable;		// カーソルの点滅
	private bool cursorEnable;			// カーソルの表示切替
	private float nextTime;
	private float interval = 0.25f;
	private GameObject cursor;			// カーソル
	private Image cursorImage;			// カーソルの画像

	public bool CursorFlashEnable
	{
		get{return this.cursorFlashEnable;}
		set
		{
			resetTime();
			this.cursorFlashEnable = value;
		}
	}

	public bool CursorEnable
	{
		get{return this.cursorEnable;}
		set{
			resetTime();
			this.cursorEnable = value;
		}
	}

	void Start()
	{	
		cursor = this.gameObject.transform.FindChild("Cursor").gameObject;
		cursorImage = cursor.GetComponent<Image>();
		nextTime = Time.time;
	}

	void resetTime()
	{
		this.nextTime = Time.time;
	}

	void Update()
	{
		if(cursorEnable && cursorFlashEnable){
			cursorImage.enabled = true;
		}
		else if(cursorFlashEnable && (Time.time) > nextTime) {
			cursorImage.enabled = !cursorImage.enabled;
			// Stepping from the previous deadline rather than from Time.time keeps the toggles on
			// a 0.25-second grid. After a stall, each later frame toggles once until nextTime
			// catches up.
			nextTime += interval;
		}
		else if(!cursorEnable && !cursorFlashEnable) {
			cursorImage.enabled = false;
		}
	}

}
