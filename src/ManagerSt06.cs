/*
 * Runs a stage built on the same dialogue stepping, in which a three-slot kana code is confirmed
 * with Btn_OK. A correct code unlocks the right drawer holding Item1, which shows the "st06_bowl"
 * screen. Using the bowl on Up_Sieve shows powder and starts tilt detection in Update. Ten
 * left-right shakes swap the powder sprites and reveal St06_Tail. Tapping the tail jumps to row
 * 28, and when BackBtnAction finds SerifuCnt at 34 it starts BM.StageClear.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Manager st06.
/// </summary>
public class ManagerSt06 : MonoBehaviour
{
	/// <summary>メッセージボタン管理.</summary>
	public BtnManager BM;

	/// <summary>アイテム管理.</summary>
	public ItemManager IM;

	/// <summary>キャラクター管理.</summary>
	public CharacterManager CM;

	/// <summary>ステージクリア時に出てくるオブジェクト.</summary>
	public GameObject ClearObj;

	/// <summary>アップスクリーン閉じるボタン.</summary>
	public GameObject UpScreenCloseBtn;

	/// <summary>下部ボタンタップ.</summary>
	public GameObject BtnTap;

	/// <summary>セリフのテキストラベル.</summary>
	public UILabel TextLabel;

	/// <summary>ステージセリフデータ.</summary>
	public TextList StageText;

	/// <summary>セリフカウント.</summary>
	int SerifuCnt;

	//暗証番号セット
	public tk2dSprite[] Input_sprt;
	/// <summary>
	/// Its collider is switched off once the code is correct, so it can't be pressed again.
	/// </summary>
	public tk2dSprite Btn_Ok;
	public tk2dSprite St06_Input;
	/// <summary>
	/// Each slot holds 0 to 9, one value per kana sprite.
	/// </summary>
	int[] input_cnt = new int[3];

	//右上引き出し
	public tk2dSprite Living_R_Drawer;

	public tk2dSprite Item1;
	bool drawer_tgl;
	bool Item1_getflg;

	/// <summary>
	/// The bowl's held state as a two-flag cycle kept by UseItem; either flag counts as holding it
	/// at the sieve.
	/// </summary>
	bool bowl_useflg;
	bool bowl_upflg;

	float katamuki_x;

	/// <summary>
	/// Set when the bowl is used on the sieve; Update reads tilt only while it is set.
	/// </summary>
	bool item_use;

	/// <summary>
	/// Latch for the right half of a shake, so a count needs a right tilt followed by a left tilt.
	/// </summary>
	bool shaked_flg;

	bool shake_clear;
	int shake_cnt;

	public tk2dSprite St06_Powder_01;
	public tk2dSprite St06_Powder_02;
	public tk2dSprite St06_Tail;


	// Use this for initialization
	void Start ()
	{	
		StartCoroutine("_Start");
	}

	/// <summary>
	/// A shake counts only after a reading of at least 0.5, then one of at most −0.5. Readings in
	/// between leave the latch as it is. For example, 0.6, 0.2, −0.7 counts once, and a second −0.7
	/// without tilting right again adds nothing.
	/// </summary>
	void Update(){
		if (item_use && !shake_clear) {
			katamuki_x = Input.acceleration.x;

			if(katamuki_x >= 0.5f && !shaked_flg){
				shaked_flg = true;
			}
			if (katamuki_x <= -0.5f && shaked_flg) {
				shaked_flg = false;

				shake_cnt ++;
				ShakeAction ();
			}
		}
	}

	/// <summary>
	/// Delayed start.
	/// </summary>
	/// <returns>The coroutine.</returns>
	IEnumerator _Start ()
	{
		// Waits one second before the opening line.
		yield return new WaitForSeconds (1.0f);
		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");
		SerifuChange();
	}

	/// <summary>
	/// Shows row SerifuCnt and advances. If row SerifuCnt + 1 is an "End" row, the close button
	/// replaces the tap button.
	/// </summary>
	public void SerifuChange ()
	{
		AudioController.Play("btn_tap");
		if (StageText.Data [SerifuCnt + 1].Charactor == "End") {
			StageTextProcessing (SerifuCnt);
			BtnTap.SetActive (false);
			UpScreenCloseBtn.SetActive (true);
		} else {
			BtnTap.SetActive (true);
			StageTextProcessing (SerifuCnt);
		}
		SerifuCnt ++;
	}

	/// <summary>
	/// Stages the text processing.
	/// </summary>
	/// <param name="num">Number.</param>
	void StageTextProcessing (int num)
	{		
		CM.CharaNameChange (StageText.Data [num].Charactor);
		CM.CharacterFaceChange (StageText.Data [num].Charactor);
		CM.CharaUpOn (StageText.Data [num].Charactor);
		CM.CharaFaceOn();
		CM.CharaSpotOn(StageText.Data [num].Charactor);
		// Turns ¥n in the text into a line break.
		TextLabel.text = StageText.Data [num].Text.Replace ("¥n", "\n");
	}


	/// <summary>
	/// Uses the item.
	/// </summary>
	/// <param name="SpriteName">Sprite name.</param>
	void UseItem (string SpriteName)
	{
		// Cycles the bowl through up only, both flags, then off, one step per call.
		if (SpriteName == "st06_bowl") {
			if (!bowl_useflg && !bowl_upflg) {
				bowl_upflg = true;
			} else if (!bowl_useflg && bowl_upflg) {
				bowl_useflg = true;
			} else if (bowl_useflg && bowl_upflg) {
				bowl_useflg = false;
				bowl_upflg = false;
			}
		}
	}

	/// <summary>
	/// Uses the flg off.
	/// </summary>
	/// <param name="SpriteName">Sprite name.</param>
	public void ItemUseFlgOff(string SpriteName){
		if (SpriteName == "st06_bowl") {
			bowl_useflg = false;
			bowl_upflg = false;
		}
	}

	/// <summary>
	/// Gimmics the action.
	/// </summary>
	/// <param name="GimmicName">Gimmic name.</param>
	void GimmicAction (string GimmicName)
	{
		//壁掛け
		if (GimmicName == "St06_Dough") {
			CM.upscreen_mode = true;
			StageTextProcessing(15);
		}
		//食器棚
		if (GimmicName == "St06_Cookware") {
			CM.upscreen_mode = true;
			StageTextProcessing (16);
		}

		if (GimmicName == "Room_Kitchin_Sieve") {
			CM.upscreen_mode = true;
			UpScreenCloseBtn.SetActive(false);
			// Starts a dialogue run at row 17 with the close button hidden until an "End" row.
			SerifuCnt = 17;
			SerifuChange();
		}

		//Input
		if (GimmicName == "St06_Input") {
			CM.upscreen_mode = true;
			StageTextProcessing (20);
		}

		// Each tap only changes a slot; the code is checked when Btn_OK is pressed.
		if (GimmicName.Contains("Input_")) {
			int num;
			int.TryParse (GimmicName.Replace ("Input_", string.Empty), out num);
			Input_Action (num - 1);	
		}

		if (GimmicName == "Btn_OK") {
			Input_Check ();
		}

		//右上引き出し
		if (GimmicName == "Living_R_Drawer") {
			// While the drawer is open the code panel is hidden. Item1 toggles with it until
			// taken.
			if (!drawer_tgl) {
				drawer_tgl = true;
				St06_Input.renderer.enabled = false;
				if(!Item1_getflg){
					Item1.collider.enabled = true;
					Item1.renderer.enabled = true;
				}
			} else if (drawer_tgl) {
				drawer_tgl = false;
				St06_Input.renderer.enabled = true;
				if(!Item1_getflg){
					Item1.collider.enabled = false;
					Item1.renderer.enabled = false;
				}
				
			}
		}

		if (GimmicName == "Item1") {
			// Taking the bowl jumps the dialogue to row 23.
			Item1_getflg = true;
			BM.UpScreen("st06_bowl");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 23;
			SerifuChange();
		}

		if (GimmicName == "Up_Sieve") {
			// Reacts only when the bowl is held; otherwise the tap does nothing.
			if(bowl_useflg || bowl_upflg){
				IM.UseItemViewDisable("st06_bowl");
				bowl_useflg = false;
				bowl_upflg = false;
				StageTextProcessing(27);
				St06_Powder_01.renderer.enabled = true;
				// Both buttons are hidden, so the stage can move on only through shaking.
				UpScreenCloseBtn.SetActive(false);
				BtnTap.SetActive(false);
				item_use = true;
			}
		}

		if (GimmicName == "St06_Tail") {
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 28;
			SerifuChange();
			// Its collider is switched off so the tail can be taken only once.
			St06_Tail.collider.enabled = false;
		}

	}

	/// <summary>
	/// Taps the button action.
	/// </summary>
	public void TapBtnAction ()
	{

	}

	/// <summary>
	/// Leaves close-up mode. At SerifuCnt 14 this turns multi-character mode off, and at 34 it
	/// starts the stage clear.
	/// </summary>
	public void BackBtnAction ()
	{
		CM.upscreen_mode = false;
		if (SerifuCnt == 14) {
			CM.CharaMultiMode("off");
		}

		if (SerifuCnt == 34) {
			StartCoroutine(BM.StageClear());
		}
	}

	void UpScreenSerifu (string Name)
	{

	}

	// 徐々に透明度を下げるための関数
	public IEnumerator GoAlpha0 (tk2dSprite sprite, float sec, System.Action cb)
	{
		// 「前回実行時からの経過時間」を格納する変数
		float aTime = 0.0f; 
		
		// Fades over about 2 × sec seconds, because aTime advances at half the frame time. Alpha
		// falls from sec towards 0.
		while (aTime < sec) {
			// Update()が起動する度に、Time.deltaTime を足して、時間を更新
			// 1を切り替え時間を変更し演出速度変更
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		if (cb != null) {
			cb ();
		}
		
		// 完了
		yield return 0;
	}		

	// 徐々に透明度を上げるための関数
	public IEnumerator GoAlpha255 (tk2dSprite sprite, float sec, System.Action cb)
	{
		// 「前回実行時からの経過時間」を格納する変数
		float aTime = 0.0f; 
		
		while (aTime < sec) {
			// Update()が起動する度に、Time.deltaTime を足して、時間を更新
			// 1を切り替え時間を変更し演出速度変更
			aTime += Time.deltaTime / 2;
			// Alpha rises from 0 to 1 as aTime approaches sec.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		if (cb != null) {
			cb ();
		}
		// 完了
		yield return 0;
	}

	/// <summary>
	/// Inputs the action.
	/// </summary>
	/// <param name="num">Number.</param>
	void Input_Action(int num){
		// The slot value cycles 0 to 9 and wraps back to 0, and each value selects one kana
		// sprite.
		if (input_cnt [num] == 9) {
			input_cnt [num] = 0;
		} else {
			input_cnt [num] ++;
		}
		
		
		switch (input_cnt [num]) {
		case 0:
			Input_sprt [num].SetSprite("tenkey_kana_a");
			break;
		case 1:
			Input_sprt [num].SetSprite("tenkey_kana_u");
			break;
		case 2:
			Input_sprt [num].SetSprite("tenkey_kana_o");
			break;
		case 3:
			Input_sprt [num].SetSprite("tenkey_kana_ka");
			break;
		case 4:
			Input_sprt [num].SetSprite("tenkey_kana_ta");
			break;
		case 5:
			Input_sprt [num].SetSprite("tenkey_kana_to");
			break;
		case 6:
			Input_sprt [num].SetSprite("tenkey_kana_ge");
			break;
		case 7:
			Input_sprt [num].SetSprite("tenkey_kana_za");
			break;
		case 8:
			Input_sprt [num].SetSprite("tenkey_kana_zi");
			break;
		case 9:
			Input_sprt [num].SetSprite("tenkey_kana_n");
			break;
		}
	
	}

	/// <summary>
	/// Inputs the check.
	/// </summary>
	void Input_Check(){
		// The code is slot values 5, 3 and 6. On a match, all input taps stop, row 22 is shown and
		// the drawer opens for tapping; otherwise row 21 is shown.
		if (input_cnt [0] == 5 && input_cnt [1] == 3 && input_cnt [2] == 6) {
			for (int i = 0; i < Input_sprt.Length; i++) {
				Input_sprt[i].collider.enabled = false;
			}
			Btn_Ok.collider.enabled = false;
			StageTextProcessing (22);
			St06_Input.collider.enabled = false;
			Living_R_Drawer.collider.enabled = true;
		} else {
			StageTextProcessing (21);
		}	
	}
	
	/// <summary>
	/// At 5 shakes the first powder sprite is replaced by the second. At 10 the tail appears and
	/// becomes tappable, and close-up mode ends.
	/// </summary>
	void ShakeAction(){
		if (shake_cnt == 5) {
			St06_Powder_01.renderer.enabled = false;
			St06_Powder_02.renderer.enabled = true;
		}else if(shake_cnt == 10){
			St06_Powder_02.renderer.enabled = false;
			St06_Tail.renderer.enabled = true;
			St06_Tail.collider.enabled = true;
			CM.upscreen_mode = false;
		}
	}

}
