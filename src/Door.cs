/*
 * Opens the stage door on tap once Flg has set the clear flag; otherwise it requests the up-screen
 * line. After the open sound and sprite, DoorMove disables the door's own collider so it can't be
 * tapped again, and after half a second enables ClearObj's collider.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

	GameObject Manager;							//Managerのゲームオブジェクトを格納する変数
	GameObject BtnManager;						//BtnManagerのゲームオブジェクトを格納する変数
	GameObject ClearObj;						//クリア時に表示させる【Clear】プレハブを格納する変数
	CharacterManager CM;						//CharacterManagerを格納する変数
	bool ClearFlg = false;						//Door挙動判定用の論理変数
	public tk2dSprite DoorSprite;
	int StageNo;

	void Start () {
		// The stage number is read from the scene name after its first two characters, so "st30"
		// gives 30; int.Parse throws if the rest is not a number.
		StageNo = int.Parse(Application.loadedLevelName.Substring (2));
		Manager = GameObject.Find("Manager");
		BtnManager = GameObject.Find("BtnManager");
		ClearObj = GameObject.Find("ClearObj");
		CM = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();
		DoorSprite = GameObject.Find("Door").GetComponent<tk2dSprite>();
	}

	//クリア状態をbool変数に保管------------------------------------
	public void Flg(bool clearstat){
		if (clearstat == false) {			//仕掛け総数よりクリア数が少ないとき
			ClearFlg = false;				//条件フラグを未達成に
		}else if(clearstat == true){
			ClearFlg = true;				//解放フラグを達成に
		}
	}

	//Doorをタップした時-------------------------------
	void OnMouseDown(){
		StartCoroutine("DoorMove");
	}

	//Doorの演出-------------------------------
	IEnumerator DoorMove(){					//ドアが開く共通演出①

		if (ClearFlg == true) {
			Singleton<SoundManager>.Instance.PlaySE ( "ドアが開く音" );
			collider.enabled = false;
			if(StageNo == 30){
				DoorSprite.SetSprite("30_door_open");
			}else{
				DoorSprite.SetSprite("2_door_open");
			}
			if(GameObject.Find("Stage/Bg2/Bg2_Wall/TenkeySS")){
				GameObject.Find("Stage/Bg2/Bg2_Wall/TenkeySS").SetActive(false);
			}
			yield return new WaitForSeconds(0.5f);
			ClearObj.collider.enabled = true;
		}else if(ClearFlg == false){
			CM.CharacterFaceChange("serifu_chara_bad");
			BtnManager.SendMessage ("UpScreen", "SerifuUp");			//キャラを暗くし、カメラを移動させ、
		}
	}
}
