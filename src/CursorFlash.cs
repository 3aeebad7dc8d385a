/*
 * Blinks or steadily shows the sprite on a child object named "Cursor". With only flashing on it
 * toggles every 0.25 seconds, with both flags on it stays lit, and with neither it stays hidden.
 * Each setter restarts the blink timer, so the next toggle can come on the next frame.
 */
using UnityEngine;

public class CursorFlash : MonoBehaviour {

	private bool cursorFlashEnable;		// カーソルの点滅
	private bool cursorEnable;			// カーソルの表示切替
	private float nextTime;
	private float interval = 0.25f;
	private GameObject cursor;			// カーソル
	private SpriteRenderer cursorRenderer;	// カーソルの画像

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
		cursorRenderer = cursor.GetComponent<SpriteRenderer>();
		nextTime = Time.time;
	}

	void resetTime()
	{
		this.nextTime = Time.time;
	}

	void Update()
	{
		if(cursorEnable && cursorFlashEnable){
			cursorRenderer.enabled = true;
		}
		else if(cursorFlashEnable && (Time.time) > nextTime) {
			cursorRenderer.enabled = !cursorRenderer.enabled;
			nextTime += interval;
		}
		else if(!cursorEnable && !cursorFlashEnable) {
			cursorRenderer.enabled = false;
		}
	}

}
