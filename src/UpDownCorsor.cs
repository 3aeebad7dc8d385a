/*
 * Hides the up or down arrow image when StageList is scrolled fully to the top or bottom. Arrow
 * clicks scroll it by 0.08 of the normalized range, clamped to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpDownCorsor : MonoBehaviour {

	// 上下画像
	public Image UpCorsor,DownCorsor;
	// 対象ステージリスト
	public ScrollRect StageList;

	void Update()
	{
		if(StageList.verticalNormalizedPosition >= 1){
			UpCorsor.enabled = false;
		}else{
			UpCorsor.enabled = true;
		}
	
		if(StageList.verticalNormalizedPosition <= 0){
			DownCorsor.enabled = false;
		}else{
			DownCorsor.enabled = true;
		}
	}

	public void UpCorsorClick()
	{
		StageList.verticalNormalizedPosition = Mathf.Clamp(StageList.verticalNormalizedPosition + 0.08f, 0.0f, 1.0f);
	}

	public void DownCorsorClick()
	{
		StageList.verticalNormalizedPosition = Mathf.Clamp(StageList.verticalNormalizedPosition - 0.08f, 0.0f, 1.0f);
	}
}
