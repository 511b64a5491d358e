using UnityEngine;
using System.Collections;
using ActTransmission;

public class ClearObj : MonoBehaviour {

	GameObject JointObj;
	GameObject ToolBar;
	GameObject StageManager;
	int StageNum;
	bool cleared;		// 保存と送信は一度だけ

	void Awake(){
		
		// Expects the scene name to be two characters followed by the stage number, e.g. "st05"
		// gives 5; any other form makes int.Parse throw.
		StageNum = int.Parse(Application.loadedLevelName.Substring(2));	//文字列を抽出して数値に
		StageManager = GameObject.Find("StageManager");
		ToolBar = GameObject.Find("ToolBar");
		JointObj = ToolBar.transform.Find("JointAnchor").gameObject;
	}
	
	/// <summary>
	/// Tapping or hovering, whichever comes first, saves the stage, shows the link button and an
	/// ad, then sends "clearstage" with the stage number; once only.
	/// </summary>
	IEnumerator OnMouseDown() {
		if(cleared) yield break;
		cleared = true;
		Singleton<AdManager>.Instance.NendBannerHide();
		StageManager.SendMessage("StageSave");		//Stageを保存
		JointObj.SetActive (true);						//ツールバーからジョイントへのリンクボタンを表示
		// The two handlers gate the rectangle ad differently: this one reads AdManager.IsAd, the
		// hover one the "adenable" pref.
		if(AdManager.IsAd == true) Singleton<AdManager>.Instance.RectangleShow();

		PostData clearstage = new PostData("clearstage", StageNum);		//ここで送信するデータを指定
		yield return StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, clearstage));
	}

	IEnumerator OnMouseOver(){
		if(cleared) yield break;
		cleared = true;
		Singleton<AdManager>.Instance.NendBannerHide();
		StageManager.SendMessage("StageSave");		//Stageを保存
		JointObj.SetActive (true);						//ツールバーからジョイントへのリンクボタンを表示
		if(PlayerPrefs.GetString("adenable") == "adon")Singleton<AdManager>.Instance.RectangleShow();

		PostData clearstage = new PostData("clearstage", StageNum);		//ここで送信するデータを指定
		yield return StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, clearstage));
	}	

	/// <summary>
	/// Alpha falls from full opacity to 0 over sec. Runs at half speed like GoAlpha255.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
	{
		var aTime = 0f;
		
		while (aTime < sec)
		{
			aTime += Time.deltaTime/2.0f;
			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			
			yield return 0;
		}
		
		if (cb != null)
		{
			cb();
		}
		
		yield return 0;
	}
	
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
	{
		var aTime = 0f;
		
		while (aTime < sec)
		{
			aTime += Time.deltaTime/2.0f;
			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			
			yield return 0;
		}
		
		if (cb != null)
		{
			cb();
		}
		
		yield return 0;
	}
}
