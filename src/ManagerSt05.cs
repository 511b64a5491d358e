/*
 * Runs one puzzle stage. After a one-second delay it plays the opening dialogue, and SerifuChange
 * steps through StageText rows. GimmicAction reacts to the name of each tapped object by switching
 * sprites, colliders and item pickups. Progress is chained: six bookshelf taps reveal Item2, which
 * shows the "st03_key" screen. Holding that key opens the right cabinet to Item3. A three-slot
 * colour code unlocks the left shelf holding Item4, which enables the real corridor doors. Holding
 * "st00_fox" at the first right door starts BM.StageClear. SerifuCnt is shared by dialogue
 * stepping, the jumps that gimmicks set, and BackBtnAction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Manager st05.
/// </summary>
public class ManagerSt05 : MonoBehaviour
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

	/// <summary>
	/// Bookshelf base; its collider is switched off after the sixth book tap so the shelf stops
	/// counting taps.
	/// </summary>
	public GameObject St05_Book_Base;

	/// <summary>
	/// Indexed 0 to 5 by the book sequence, so it needs at least six elements.
	/// </summary>
	public tk2dSprite[] St05_Book;

	public tk2dSprite Item2;
	/// <summary>
	/// Counts bookshelf taps; only counts 1 to 6 change anything, and later taps just keep
	/// incrementing.
	/// </summary>
	int book_cnt;

	public tk2dSprite Living_R_Cabinet;

	public GameObject St05_Living_R_Cabinet;

	/// <summary>
	/// The key's held state as a two-flag cycle kept by UseItem; either flag being true counts as
	/// holding the key at the cabinet.
	/// </summary>
	bool key_useflg;
	bool key_upflg;
	bool fox_useflg;
	bool fox_upflg;

	public tk2dSprite Item3;
	/// <summary>
	/// Open state of the inner cabinet; it stops toggling once Item3_getflg is set.
	/// </summary>
	bool cabinet_tgl;
	bool Item3_getflg;

	public tk2dSprite Can_Top;


	public GameObject St05_Input;

	public tk2dSprite Living_L_Shelf_Open;

	/// <summary>
	/// The input_sprt.
	/// </summary>
	public tk2dSprite[] Input_sprt;

	/// <summary>
	/// The dummy_sprt.
	/// </summary>
	public tk2dSprite[] Dummy_sprt;

	/// <summary>
	/// The input_cnt.
	/// </summary>
	int[] input_cnt = new int[3];

	/// <summary>
	/// Looped by St05_Corridor_Door.Length, so Corridor_Door_Dummy must be at least as long.
	/// </summary>
	public GameObject[] St05_Corridor_Door;
	public GameObject[] Corridor_Door_Dummy;

	public tk2dSprite Item4;

	bool Shelf_tgl;
	bool Item4_getflg;

	// Use this for initialization
	void Start ()
	{	
		StartCoroutine("_Start");
	}

	/// <summary>
	/// Delayed start.
	/// </summary>
	/// <returns>The coroutine.</returns>
	IEnumerator _Start ()
	{
		// Waits one second so the scene is visible before the first line is shown.
		yield return new WaitForSeconds (1.0f);
		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");
		SerifuChange();
	}

	/// <summary>
	/// Shows row SerifuCnt, then advances the counter. It peeks at row SerifuCnt + 1: if that row's
	/// character is "End", it hides the tap button and shows the close button. For example, the
	/// first book tap sets 12, so row 12 is shown and the counter becomes 13. Row SerifuCnt + 1
	/// must exist.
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
		// Passes the row's character to each CharacterManager call, then sets the label. It leaves
		// SerifuCnt unchanged, so gimmicks use it for one-off lines such as rows 34 and 36.
		CM.CharaNameChange (StageText.Data [num].Charactor);
		CM.CharacterFaceChange (StageText.Data [num].Charactor);
		CM.CharaUpOn (StageText.Data [num].Charactor);
		CM.CharaFaceOn();
		CM.CharaSpotOn(StageText.Data [num].Charactor);
		// Turns each two-character sequence ¥n in the text into a real line break.
		TextLabel.text = StageText.Data [num].Text.Replace ("¥n", "\n");
	}


	/// <summary>
	/// Uses the item.
	/// </summary>
	/// <param name="SpriteName">Sprite name.</param>
	void UseItem (string SpriteName)
	{
		// Each call advances the item one step: (off, off) becomes up only, then both, then back
		// to (off, off). The state with use set but up clear matches no branch and stays as it is.
		if (SpriteName == "st03_key") {
			if (!key_useflg && !key_upflg) {
				key_upflg = true;
			} else if (!key_useflg && key_upflg) {
				key_useflg = true;
			} else if (key_useflg && key_upflg) {
				key_useflg = false;
				key_upflg = false;
			}
		}

		if (SpriteName == "st00_fox") {
			if (!fox_useflg && !fox_upflg) {
				fox_upflg = true;
			} else if (!fox_useflg && fox_upflg) {
				fox_useflg = true;
			} else if (fox_useflg && fox_upflg) {
				fox_useflg = false;
				fox_upflg = false;
			}
		}
	}

	/// <summary>
	/// Uses the flg off.
	/// </summary>
	/// <param name="SpriteName">Sprite name.</param>
	public void ItemUseFlgOff(string SpriteName){
		// Clears both flags of the named item; other names are ignored.
		if (SpriteName == "st03_key") {
			key_useflg = false;
			key_upflg = false;
		}

		if (SpriteName == "st00_fox") {
			fox_useflg = false;
			fox_upflg = false;
		}
	}

	/// <summary>
	/// Gimmics the action.
	/// </summary>
	/// <param name="GimmicName">Gimmic name.</param>
	void GimmicAction (string GimmicName)
	{
		// 本棚	
		if (GimmicName == "St05_Book") {
			book_cnt ++;

			// The first tap hides book 5, adds item 1 to the inventory, opens the book close-up
			// without a close button and jumps the dialogue to row 12.
			if (book_cnt == 1) {
				St05_Book[5].renderer.enabled = false;
				IM.ItemGet (1);
				BM.UpScreen ("st05_book");
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 12;
				SerifuChange();
			}

			else if (book_cnt == 2) {
				// Each later tap hides the next lower book and re-shows the slot above with a new
				// sprite. Tap 2 hides [4] and shows [5] as "room_witch_book_05"; tap 6 ends at
				// [0].
				St05_Book[4].renderer.enabled = false;
				St05_Book[5].renderer.enabled = true;
				St05_Book[5].SetSprite("room_witch_book_05");
			}
			else if (book_cnt == 3) {				
				St05_Book[3].renderer.enabled = false;	
				St05_Book[4].renderer.enabled = true;	
				St05_Book[4].SetSprite("room_witch_book_04");
			}
			else if (book_cnt == 4) {				
				St05_Book[2].renderer.enabled = false;	
				St05_Book[3].renderer.enabled = true;	
				St05_Book[3].SetSprite("room_witch_book_03");
			}
			else if (book_cnt == 5) {				
				St05_Book[1].renderer.enabled = false;	
				St05_Book[2].renderer.enabled = true;	
				St05_Book[2].SetSprite("room_witch_book_02");
			}
			else if (book_cnt == 6) {				
				St05_Book[0].renderer.enabled = false;	
				St05_Book[1].renderer.enabled = true;	
				St05_Book[1].SetSprite("room_witch_book_01");
				// After the sixth tap the shelf no longer takes taps, and Item2 becomes visible
				// and tappable.
				St05_Book_Base.collider.enabled = false;
				Item2.renderer.enabled = true;
				Item2.collider.enabled = true;

			}
		}
		
		if (GimmicName == "Item2") {
			BM.UpScreen ("st03_key");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 18;
			SerifuChange();
		}

		// 右キャビネット
		if (GimmicName == "St05_Living_R_Cabinet") {
			// With the key held, this consumes it and swaps colliders so the inner cabinet becomes
			// tappable and the outer one does not; without the key, row 34 is shown.
			if (key_useflg || key_upflg) {
				IM.UseItemViewDisable("st03_key");
				key_useflg = false;	
				key_upflg = false;
				Living_R_Cabinet.collider.enabled = true;
				St05_Living_R_Cabinet.collider.enabled = false;
			} else {
				BM.UpScreen ("TextUp");
				StageTextProcessing (34);
			}

		}


		if (GimmicName == "Living_R_Cabinet") {
			// Opens or closes the cabinet and enables Item3's collider only while it is open.
			// After Item3 is taken, no branch matches and taps do nothing.
			if (!cabinet_tgl && !Item3_getflg) {
				cabinet_tgl = true;
				Item3.collider.enabled = true;
			} else if (cabinet_tgl && !Item3_getflg) {
				cabinet_tgl = false;
				Item3.collider.enabled = false;
			}
		}

		if (GimmicName == "Item3") {
			Item3_getflg = true;
			BM.UpScreen("st05_can");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 22;
			SerifuChange();
		}

		// Hides the lid, stops it taking taps, and jumps the dialogue to row 25.
		if (GimmicName == "Can_Top") {
			Can_Top.renderer.enabled = false;
			Can_Top.collider.enabled = false;
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 25;
			SerifuChange();			
		}

		// Names such as "Input_1" map to slot 0. "St05_Input" does not match because it has no
		// underscore after "Input".
		if (GimmicName.Contains("Input_")) {
			int num;
			int.TryParse (GimmicName.Replace ("Input_", string.Empty), out num);
			Input_Action (num - 1);	
			// Checked after every tap, so the shelf unlocks as soon as the last slot reaches its
			// value.
			Input_Check ();
		}

		if (GimmicName == "Living_L_Shelf_Open") {
			// While the shelf is open the input panel is hidden. Item4 is shown and hidden with
			// the shelf only until it is taken.
			if (!Shelf_tgl) {
				Shelf_tgl = true;
				St05_Input.SetActive(false);
				if(!Item4_getflg){
					Item4.collider.enabled = true;
					Item4.renderer.enabled = true;
				}
			} else if (Shelf_tgl) {
				Shelf_tgl = false;
				St05_Input.SetActive(true);
				if(!Item4_getflg){
					Item4.collider.enabled = false;
					Item4.renderer.enabled = false;
				}

			}
		}

		if (GimmicName == "Item4") {
			// Taking Item4 enables each real corridor door and disables its dummy at the same
			// index, then jumps to row 29.
			Item4_getflg = true;
			BM.UpScreen("st00_fox");
			for(int i=0;i<St05_Corridor_Door.Length;i++){
				St05_Corridor_Door[i].collider.enabled = true;
				Corridor_Door_Dummy[i].collider.enabled = false;
			}
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 29;
			SerifuChange();	
		}

		//　廊下右ドア１
		if (GimmicName == "St05_Corridor_R_Door_01") {
			// When BM.system_mode is true, this does nothing either way. Otherwise it clears the
			// stage if the fox is held, and shows row 36 if not.
			if (fox_useflg || fox_upflg) {				
				if(!BM.system_mode){
					IM.UseItemViewDisable("st00_fox");
					fox_useflg = false;	
					fox_upflg = false;
					StartCoroutine (BM.StageClear ());
				}
			} else {
				if(!BM.system_mode){
					BM.UpScreen ("TextUp");
					StageTextProcessing (36);
				}
			}
		
		}

		//Input
		if (GimmicName == "St05_Input") {
			// Opens the panel close-up and shows row 33 without advancing SerifuCnt.
			CM.upscreen_mode = true;
			StageTextProcessing (33);
		}


		if (GimmicName == "St05_Corridor_R_Door_02") {
			BM.UpScreen ("TextUp");
			StageTextProcessing (37);
			
		}
		
		if (GimmicName == "St05_Corridor_L_Door_02") {
			BM.UpScreen ("TextUp");
			StageTextProcessing (38);
			
		}
	}


	/// <summary>
	/// Taps the button action.
	/// </summary>
	public void TapBtnAction ()
	{

	}

	/// <summary>
	/// Leaves close-up mode; it turns multi-character mode off only when SerifuCnt is exactly 11.
	/// </summary>
	public void BackBtnAction ()
	{
		CM.upscreen_mode = false;
		if(SerifuCnt == 11){
			CM.CharaMultiMode("off");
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
		
		// aTime grows by half of each frame's time, so the fade takes about 2 × sec seconds. Alpha
		// is sec − aTime, so with sec = 1 it falls from 1 to 0. The callback runs after the loop.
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
			// Alpha is aTime / sec, rising from 0 to 1 over about 2 × sec seconds.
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
		// The slot value cycles 0 to 5, and 5 wraps back to 0. Each value gives the input sprite
		// and its dummy the same colour.
		if (input_cnt [num] == 5) {
			input_cnt [num] = 0;
		} else {
			input_cnt [num] ++;
		}


		switch (input_cnt [num]) {
		case 0:
			Debug.Log(";kdnfbndg");
			Input_sprt [num].color = new Color (0.9490196f,0.90588236f,0.88235295f,1f);
			Dummy_sprt [num].color = new Color (0.9490196f,0.90588236f,0.88235295f,1f);
			break;
		case 1:
			Input_sprt [num].color = new Color (0.7882353f, 0.19607843f, 0.41568628f,1f);
			Dummy_sprt [num].color = new Color (0.7882353f, 0.19607843f, 0.41568628f,1f);
			break;
		case 2:
			Input_sprt [num].color = new Color (0.19607843f, 0.67058825f, 0.7882353f,1f);
			Dummy_sprt [num].color = new Color (0.19607843f, 0.67058825f, 0.7882353f,1f);
			break;
		case 3:
			Input_sprt [num].color = new Color (0.654902f,0.34509805f,0.7529412f,1f);
			Dummy_sprt [num].color = new Color (0.654902f,0.34509805f,0.7529412f,1f);
			break;
		case 4:
			Input_sprt [num].color = new Color (0.5176471f,0.7529412f,0.34509805f,1f);
			Dummy_sprt [num].color = new Color (0.5176471f,0.7529412f,0.34509805f,1f);
			break;
		case 5:
			Input_sprt [num].color = new Color (0.2f,0.2f,0.2f,1f);
			Dummy_sprt [num].color = new Color (0.2f,0.2f,0.2f,1f);
			break;
		}
	}

	/// <summary>
	/// Inputs the check.
	/// </summary>
	void Input_Check(){
	
		// The code is slot values 3, 0 and 4; for example, three taps on "Input_1", none or six on
		// "Input_2", and four on "Input_3". On a match, the slots and panel stop taking taps, the
		// shelf becomes tappable, and row 28 is shown. A wrong code gives no message.
		if (input_cnt [0] == 3 && input_cnt [1] == 0 && input_cnt [2] == 4) {
			for (int i = 0; i < Input_sprt.Length; i++) {
				Input_sprt[i].collider.enabled = false;
			}
			Living_L_Shelf_Open.collider.enabled = true;	
			St05_Input.collider.enabled = false;
			StageTextProcessing (28);		
		} 
	}


}
