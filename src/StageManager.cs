using UnityEngine;

/// <summary>
/// Saves the cleared stage: the key "StageNo" + n opens stage n + 1 in the stage picker.
/// </summary>
public class StageManager : MonoBehaviour {

	// ClearObjから呼ばれる
	void StageSave(){
		PlayerPrefs.SetInt("StageNo" + int.Parse(Application.loadedLevelName.Substring(2)), 1);
	}
}
