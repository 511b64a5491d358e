/*
 * Holds a public stage number; its start and hint methods are empty.
 */
using UnityEngine;

public class HintBtn : MonoBehaviour {
	
	public int StageNo;

	void Start () {
	}

	void HintView(){
	}
}
