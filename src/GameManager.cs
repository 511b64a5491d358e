/*
 * Adds UnnkoFlg, logs when DoorTapFlg and UnnkoFlg aren't both set (HasFlag needs every bit), then
 * adds DoorTapFlg and logs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public TestFlg Test;

	void Start()
	{
		Test |= TestFlg.UnnkoFlg;
		
		if (!Test.HasFlag(TestFlg.DoorTapFlg | TestFlg.UnnkoFlg))
		{
			Debug.Log("aaaaaaaaaa");
		}
		
		Test |= TestFlg.DoorTapFlg;
		
		Debug.Log("aaaaaaaaaa" + Test.ToString());
	}

	// Update is called once per frame
	void Update () {
	}
}
