/*
 * Rebuilds the stage by calling Delete and then Start on StageObject's StageController.
 */
using UnityEngine;

public class StageReCreate : MonoBehaviour {

	public GameObject StageObject;

	public void ReCreateStart()
	{
		StageObject.GetComponent<StageController>().Delete();
		StageObject.GetComponent<StageController>().Start();
	}

}
