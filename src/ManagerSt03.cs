/*
 * Runs one stage's scripted scenes around a dialogue cursor, SerifuCnt, that indexes
 * StageText.Data. SerifuChange shows the entry at the cursor and then advances it, so a scene that
 * continues dialogue sets SerifuCnt first and then calls it. One-off lines go through
 * StageTextProcessing directly and leave the cursor alone. GimmicAction reacts to tapped object
 * names, while TapBtnAction and BackBtnAction branch on the cursor value a run leaves behind.
 * Coroutines such as Quake, ZombieIn and Bg05_Action resume dialogue after a delay or animation,
 * and paired item flags set by UseItem are read by GimmicAction.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt03 : MonoBehaviour {
	public BtnManager BM;					// ボタンマネージャー
	public ItemManager IM;					// アイテムマネージャー
	public CharacterManager CM;				// キャラクターマネージャー
	public GameObject ClearObj;				// クリアオブジェクト
	public GameObject UpScreenCloseBtn;		// アップスクリーンクローズボタン
	public GameObject BtnTap;				// ボタンタップ
	public UILabel TextLabel;				// テキストラベル
	public TextList StageText;				// ステージテキスト
	int SerifuCnt;							// セリフカウンタ
	
	//---------------------------------------------
	// アイテム所持関連
	//---------------------------------------------
	// 旗
	bool flag_useflg;
	/// <summary>
	/// Each item has an up flag and a use flag. UseItem steps them through off, up, up-and-use and
	/// back to off, and GimmicAction treats either flag being set as the item being selected.
	/// </summary>
	bool flag_upflg;
	// 鍵
	bool key_useflg;
	bool key_upflg;
	// ゾンビ
	bool zom_useflg;
	bool zom_upflg;

	//---------------------------------------------
	// 背景１関連
	//---------------------------------------------
	bool st03_door_flg;
	public GameObject[] St03_Door;					// ゲート
	public GameObject[] Corridor_Door_Dummy;		// 当たり判定(ダミー)
	public GameObject St03_Corridor_M_Artwork;			// 壁画・キャラ
	public GameObject Corridor_M_Artwork;			// 壁画・構造物
	bool item1_getflg;			// アイテム１獲得
	public tk2dSprite St03_Flag;							// アイテム１
	public tk2dSprite Item_Flag;							// アイテム１：旗
	public tk2dSprite Item_Flag_back;						// アイテム１：旗の裏
	public float katamuki_y;
	/// <summary>
	/// Set after the first tilt is detected so that KatamukiAction runs once; nothing in this class
	/// clears it.
	/// </summary>
	bool katamuki_clear
	;
	public Animation st03_ghost_move;				// アニメーション
	public tk2dSprite[] input_sprt;					// 入力スプライト
	/// <summary>
	/// input_cnt counts only presses that match the next step of the code, while check_cnt counts
	/// every press, so after five presses input_cnt is 5 only if every press was right.
	/// </summary>
	int input_cnt;						// 入力カウント
	int check_cnt;						// 入力チェックカウント
	//---------------------------------------------
	// 背景３関連
	//---------------------------------------------
	public GameObject St03_Living_R_Cabinet;		// 当たり判定
	public tk2dSprite Living_R_Cabinet;				// キャラクター
	public tk2dSprite Item3;						// アイテム３
	bool item_col_tgl;						// アイテム３
	bool item3_getflg;						// アイテム３獲得
	
	//---------------------------------------------
	// 背景４関連
	//---------------------------------------------
	public tk2dSprite Corridor_R_Zombie;			// ゾンビ
	public Animation st03_quake_anim;				// アニメーション
	public tk2dSprite St03_Zombie_01;				// ゾンビ
	int tap_cnt;			// タップカウント
	
	//---------------------------------------------
	// 背景５関連
	//---------------------------------------------
	public tk2dSprite Box_Close;					// 開いてない箱
	public tk2dSprite Box_Open;						// 開いてる箱
	public tk2dSprite St03_Box;						// アイテム２
	public UISprite BtnIn;							// インボタン
	public UISprite BtnRight;						// 右ボタン

	/// <summary>
	/// Dialogue start goes through a coroutine so that it can wait one second first.
	/// </summary>
	void Start () {
		StartCoroutine("_Start");
	}

	void Update () {

		// Reads the accelerometer only while the flag item is shown up and the tilt has not fired
		// yet; a y value above 0.8 flips the flag once.
		if (flag_upflg == true && katamuki_clear == false) {
			katamuki_y = Input.acceleration.y;
			if(katamuki_y > 0.8){
				KatamukiAction();
				katamuki_clear = true;
			} else {
				return;
			}
		}
	}

	/// <summary>
	/// After one second it opens the text panel, stops the up-screen sound, switches the characters
	/// to multi mode and shows entry 0.
	/// </summary>
	IEnumerator _Start(){
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");
		SerifuChange();
	}

	//---------------------------------------------
	// セリフ送り
	//---------------------------------------------
	public void SerifuChange(){
		// Shows entry SerifuCnt and then moves the cursor one on, so SerifuCnt 14 shows entry 14
		// and leaves 15. When the following entry's Charactor is "End", the tap button is hidden
		// and the close button shown, which ends the run. Data must hold an entry at SerifuCnt +
		// 1.
		AudioController.Play("btn_tap");
		if(StageText.Data[SerifuCnt + 1].Charactor == "End"){
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		} else {
			BtnTap.SetActive(true);
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt++;
	}
	
	//---------------------------------------------
	// 文字テキスト
	//---------------------------------------------
	private void StageTextProcessing(int num) {
		// The entry's Charactor drives the name, face, up image and location image. Each "¥n" in
		// the text becomes a real line break, and SerifuCnt is not touched.
		CM.CharaNameChange(StageText.Data[num].Charactor);			//キャラクターの名前
		CM.CharacterFaceChange(StageText.Data[num].Charactor);		//キャラクターの顔
		CM.CharaUpOn(StageText.Data[num].Charactor);				//アップの画像
		CM.CharaFaceOn();											//顔の画像
		CM.CharaSpotOn(StageText.Data[num].Charactor);				//どこ画像表示
		TextLabel.text = StageText.Data[num].Text.Replace( "¥n", "\n" );
	}

	// アイテム使用
	void UseItem(string SpriteName){
		// Each call moves the named item one step along the cycle off → up → up and use → off. A
		// name matching none of the three items changes nothing.
		if(SpriteName == "st03_flag"){
			if(flag_useflg == false && flag_upflg == false){
				flag_upflg = true;
			} else if(flag_useflg == false && flag_upflg == true){
				flag_useflg = true;
			} else if(flag_useflg == true && flag_upflg == true){
				flag_useflg = false;
				flag_upflg = false;
			}
		}
		if(SpriteName == "st03_key"){
			if(key_useflg == false && key_upflg == false){
				key_upflg = true;
			} else if(key_useflg == false && key_upflg == true){
				key_useflg = true;
			} else if(key_useflg == true && key_upflg == true){
				key_useflg = false;
				key_upflg = false;
			}
		}
		if(SpriteName == "st00_zombie"){
			if(zom_useflg == false && zom_upflg == false){
				zom_upflg = true;
			} else if(zom_useflg == false && zom_upflg == true){
				zom_useflg = true;
			} else if(zom_useflg == true && zom_upflg == true){
				zom_useflg = false;
				zom_upflg = false;
			}
		}
	}

	/// <summary>
	/// Clears both flags of the named item, so its UseItem cycle starts again from off.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName){
		if(SpriteName == "st03_flag"){		
			flag_useflg = false;
			flag_upflg = false;
		}
		if(SpriteName == "st03_key"){		
			key_useflg = false;
			key_upflg = false;
		}
		if(SpriteName == "st00_zombie"){		
			zom_useflg = false;
			zom_upflg = false;
		}
	}

	//---------------------------------------------
	// ギミック判定
	//---------------------------------------------
	private void GimmicAction(string GimmicName){
		// 背景２-->背景３(左ドア)
		if(GimmicName == "St03_Corridor_L_Door_01"){
			// ゾンビはで無い時
			if (zom_useflg == true || zom_upflg == true){
				// With the zombie item selected, the first left door uses it up. The item view is
				// hidden, the flags are cleared, the corridor zombie is drawn and dialogue jumps
				// to entry 59.
				IM.UseItemViewDisable("st00_zombie");	
				zom_useflg = false;
				zom_upflg = false;
				Corridor_R_Zombie.renderer.enabled = true;
				SerifuCnt = 59;
				BM.TextUp("TextUp");
				SerifuChange();
			} else if(tap_cnt == 0){
				// Without the zombie item, only a door tap while tap_cnt is 0 opens the next
				// background. It shows entry 14 and swaps the four St03_Door objects for dummy
				// colliders, so both arrays need at least four entries. tap_cnt stays above zero
				// afterwards.
				tap_cnt++;
				//背景３
				SerifuCnt = 14;
				BM.TextUp("TextUp");
				SerifuChange();
				for(int i = 0;4 > i;i++){
					St03_Door[i].SetActive(false);
					Corridor_Door_Dummy[i].collider.enabled = true;
				}
			}
		} else if(GimmicName == "St03_Corridor_L_Door_02"){
			// ゾンビはで無い時
			if (zom_useflg == true || zom_upflg == true){
				// The other three doors only show a one-off line (57, 56 or 58) and the close
				// button while the zombie item is selected, and the item stays selected.
				BM.TextUp("TextUp");
				StageTextProcessing(57);
				UpScreenCloseBtn.SetActive(true);
			} else if(tap_cnt == 0){
				tap_cnt++;
				//背景３
				SerifuCnt = 14;
				BM.TextUp("TextUp");
				SerifuChange();
				for(int i = 0;4 > i;i++){
					St03_Door[i].SetActive(false);
					Corridor_Door_Dummy[i].collider.enabled = true;
				}
			}
		// 背景２-->背景３(右ドア)
		} else if(GimmicName == "St03_Corridor_R_Door_01"){
			// ゾンビはで無い時
			if (zom_useflg == true || zom_upflg == true){
				BM.TextUp("TextUp");
				StageTextProcessing(56);
				UpScreenCloseBtn.SetActive(true);
			} else if(tap_cnt == 0){
				tap_cnt++;
				//背景３
				SerifuCnt = 14;
				BM.TextUp("TextUp");
				SerifuChange();
				for(int i = 0;4 > i;i++){
					St03_Door[i].SetActive(false);
					Corridor_Door_Dummy[i].collider.enabled = true;
				}
			}
		} else if(GimmicName == "St03_Corridor_R_Door_02"){
			// ゾンビはで無い時
			if (zom_useflg == true || zom_upflg == true){
				BM.TextUp("TextUp");
				StageTextProcessing(58);
				UpScreenCloseBtn.SetActive(true);
			} else if(tap_cnt == 0){
				tap_cnt++;
				//背景３
				SerifuCnt = 14;
				BM.TextUp("TextUp");
				SerifuChange();
				for(int i = 0;4 > i;i++){
					St03_Door[i].SetActive(false);
					Corridor_Door_Dummy[i].collider.enabled = true;
				}
			}
		}
		
		// 背景３：壁画
		if(GimmicName == "St03_Corridor_M_Artwork"){
			// Mural tap shows entry 23 and swaps the character mural for the structure mural's
			// collider.
			SerifuCnt = 23;
			BM.TextUp("TextUp");
			SerifuChange();
			St03_Corridor_M_Artwork.SetActive(false);
			Corridor_M_Artwork.collider.enabled = true;
		}
		
		// 背景3：獲得アイテム１　旗
		if(GimmicName == "St03_Flag"){
			// Taking the flag hides and disables the scene sprite, gives item 1 to IM and opens
			// its up view before entry 31.
			item1_getflg = true;
			St03_Flag.renderer.enabled = false;
			St03_Flag.collider.enabled = false;
			IM.ItemGet(1);
			BM.UpScreen("st03_flag");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 31;
			SerifuChange();
		}
		
		// 背景5：獲得アイテム２　鍵
		if(GimmicName == "St03_Box"){
			// Box tap enters up-screen mode and starts entry 36; the key itself is given by
			// BackBtnAction at cursor 43.
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = true;
			SerifuCnt = 36;
			SerifuChange();
		}
		
		// 背景4：入力スプライト
		if(GimmicName.Contains("Input_")){
			//背景4
			int num;
			// A name such as "Input_3" maps to index 2 of input_sprt. The number must lie between
			// 1 and the array length, since a failed parse gives num 0 and so index -1.
			int.TryParse( GimmicName.Replace( "Input_" , string.Empty ) , out num );
			StartCoroutine("Input_Action", num - 1);
		}
		
		// 背景4：金庫
		if(GimmicName == "St03_Living_R_Cabinet"){
			// With the key selected, the safe opens: the key is used up, entry 50 starts, and the
			// safe's collider is swapped for the cabinet sprite's. Otherwise only entry 49 shows.
			if(key_useflg == true || key_upflg == true){
				IM.UseItemViewDisable("st03_key");
				key_useflg = false;
				key_upflg = false;
				UpScreenCloseBtn.SetActive(false);
				BM.TextUp("TextUp");
				SerifuCnt = 50;
				SerifuChange();
				St03_Living_R_Cabinet.collider.enabled = false;
				Living_R_Cabinet.collider.enabled = true;
			} else {
				BM.TextUp("TextUp");
				StageTextProcessing(49);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		// 背景4：獲得アイテム３　刀
		if(GimmicName == "Living_R_Cabinet"){
			// Each cabinet tap toggles whether Item3 can be tapped, until Item3 has been taken.
			if(item_col_tgl == false && item3_getflg == false){
				item_col_tgl = true;
				Item3.collider.enabled = true;				
			} else if(item_col_tgl == true && item3_getflg == false){
				item_col_tgl = false;
				Item3.collider.enabled = false;				
			}
		}
		if(GimmicName == "Item3"){
			//背景3
			item3_getflg = true;
			tap_cnt++;
			for(int i = 0;4 > i;i++){
				St03_Door[i].SetActive(true);
				Corridor_Door_Dummy[i].collider.enabled = false;
			}
			BM.UpScreen("st00_zombie");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 53;
			SerifuChange();
		}
	}
	
	//---------------------------------------------
	// タップボタン(セリフが戻ったりするやつ)
	//---------------------------------------------
	public void TapBtnAction(){
		// At 33, 47 and 55 the item up view is closed and the last shown entry (32, 46 or 54) is
		// shown again, which leaves the cursor where it was. None of the later checks match that
		// value.
		if(SerifuCnt == 33){
			BM.BackBtnOnMouseDown("st03_flag");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 32;
			SerifuChange();
		}
		if(SerifuCnt == 47){
			BM.BackBtnOnMouseDown("st03_key");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 46;
			SerifuChange();
		}
		if(SerifuCnt == 55){
			BM.BackBtnOnMouseDown("st00_zombie");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 54;
			SerifuChange();
		}
		// At 61 and 65 the right and tap buttons are disabled while a coroutine plays the quake or
		// the zombie entrance, and that coroutine then resumes dialogue.
		if(SerifuCnt == 61){
			BM.BackBtnOnMouseDown("TextUp");
			BtnRight.enabled = false;
			BtnTap.SetActive(false);
			StartCoroutine("Quake");
		}
		if(SerifuCnt == 65){
			BM.BackBtnOnMouseDown("TextUp");
			BtnRight.enabled = false;
			BtnTap.SetActive(false);
			StartCoroutine("ZombieIn");
		}
	}
	
	//---------------------------------------------
	// バックボタン(ゲームクリアでロンリに戻る)
	//---------------------------------------------
	public void BackBtnAction(){
		// Closing any up view ends up-screen mode; the checks below act on the cursor value of the
		// run that just closed.
		CM.upscreen_mode = false;		
		if(SerifuCnt == 13){
			CM.CharaMultiMode("off");
		}
		// At 43 the puzzle run has ended: the box is disabled, item 2 is given and the key's up
		// view opens before entry 45.
		if(SerifuCnt == 43){
			St03_Box.collider.enabled = false;
			IM.ItemGet(2);
			BM.BackBtnOnMouseDown("St03_Box");
			BM.UpScreen("st03_key");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 45;
			SerifuChange();
		}
		if(SerifuCnt == 66){
			// At 66 the music stops and the scene warps to Bg06; Bg05_Action resumes dialogue at
			// entry 67 one second later.
			AudioController.StopMusic();
			BM.StageWarp("Bg06");
			BtnIn.enabled = false;
			StartCoroutine("Bg05_Action");
		}
		if(SerifuCnt == 72){
			StartCoroutine(BM.StageClear());
		}
	}

	//---------------------------------------------
	// 特定の黒い画面時に呼ばれる関数
	//---------------------------------------------
	void UpScreenSerifu(string Name){
	}
		
	//---------------------------------------------
	// 透明0
	//---------------------------------------------
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
	{
		// Alpha is set to sec - aTime, and aTime grows by half the frame time each frame. With sec
		// 1, alpha falls from 1 to 0 over about two seconds, and the optional callback runs after
		// the loop.
		float aTime = 0;
		while(aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		if (cb != null) cb();
		yield return 0;
	}
	
	//---------------------------------------------
	// 透明255
	//---------------------------------------------
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec)
	{
		// Alpha is set to aTime / sec, with half the frame time added each frame, so sec 0.5
		// reaches full alpha after about one second.
		float aTime = 0;
		while(aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		yield return 0;
	}

	
	
	/**
	 * 振ったとき
	 **/
	void KatamukiAction(){
		// Swaps the flag sprite for its back, shows entry 73 without moving the cursor and sets
		// CM.st03_flg.
		Item_Flag.renderer.enabled = false;
		Item_Flag_back.renderer.enabled = true;
		StageTextProcessing(73);
		CM.st03_flg = true;
	}

	//---------------------------------------------
	// 入力画面2で使う関数
	//---------------------------------------------
	IEnumerator Input_Action(int num){

		// 1回目
		if(input_cnt == 0 && num == 1){
			// The code, by index, is 1, 3, 3, 0, 2, which is sprites Input_2, Input_4, Input_4,
			// Input_1, Input_3. Since the check comes after exactly five presses, one wrong press
			// is enough to fail.
			input_cnt += 1;
		// 2回目
		} else if(input_cnt == 1 && num == 3){
			input_cnt += 1;
		// 3回目
		} else if(input_cnt == 2 && num == 3){
			input_cnt += 1;
		// 4回目
		} else if(input_cnt == 3 && num == 0){
			input_cnt += 1;
		// 5回目
		} else if(input_cnt == 4 && num == 2){
			input_cnt += 1;
		}
		// Each press flashes its sprite for 0.05 seconds before it is counted.
		input_sprt[num].renderer.enabled = true;
		yield return new WaitForSeconds(0.05f);
		input_sprt[num].renderer.enabled = false;
		check_cnt++;
		if(check_cnt == 5){
			Input_Check();
		}
	}
	void Input_Check(){
		if(input_cnt == 5){
			StartCoroutine("Input_ClearAction");
		} else {
			StartCoroutine("Input_MissAction");				
		}
	}
	
	IEnumerator Input_ClearAction(){
		// Success locks every button, opens the box and waits for the whole ghost animation before
		// starting entry 39.
		for(int i = 0;input_sprt.Length > i;i++){
			input_sprt[i].collider.enabled = false;
		}
		Box_Close.renderer.enabled = false;
		Box_Open.renderer.enabled = true;
		st03_ghost_move.Play("St03_Ghost_Move");
		yield return new WaitForSeconds(st03_ghost_move["St03_Ghost_Move"].length);
		UpScreenCloseBtn.SetActive(false);
		SerifuCnt = 39;
		SerifuChange();
		StopCoroutine("Input_ClearAction");
	}
	IEnumerator Input_MissAction(){
		// A miss resets both counters and shows entry 44 with the close button. It lights all
		// buttons for one second with their colliders off, then restores them for a new try.
		input_cnt = 0;
		check_cnt = 0;
		StageTextProcessing(44);
		BtnTap.SetActive(false);
		UpScreenCloseBtn.SetActive(true);
		for(int i = 0;input_sprt.Length > i;i++){
			input_sprt[i].collider.enabled = false;
			input_sprt[i].renderer.enabled = true;
		}
		yield return new WaitForSeconds(1);
		for(int i = 0;input_sprt.Length > i;i++){
			input_sprt[i].collider.enabled = true;
			input_sprt[i].renderer.enabled = false;
		}
	}

	//---------------------------------------------
	// 揺れる
	//---------------------------------------------
	IEnumerator Quake(){
		// Plays the quake and waits one second, then shows entry 60, which leaves the cursor at
		// 61.
		AudioController.Play("door_a");
		st03_quake_anim.Play("St03_Quake_Bg4");
		yield return new WaitForSeconds(1);
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		SerifuCnt = 60;
		SerifuChange();
		StopCoroutine("Quake");
	}

	//---------------------------------------------
	// ゾンビ登場
	//---------------------------------------------
	IEnumerator ZombieIn(){
		// Waits for the fade-in to finish, about one second at sec 0.5, before starting the zombie
		// music and entry 64.
		yield return StartCoroutine(GoAlpha255(St03_Zombie_01,0.5f));
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		AudioController.PlayMusic("zombie_bgm");
		SerifuCnt = 64;
		SerifuChange();
		StopCoroutine("ZombieIn");
	}
	IEnumerator Bg05_Action(){
		yield return new WaitForSeconds(1);
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		SerifuCnt = 67;
		SerifuChange();
		StopCoroutine("Bg05_Action");
	}
}
