/*
 * Runs one puzzle stage: dialogue is read from StageText by the index SerifuCnt, items are picked
 * up and toggled through per-item flag pairs, scene touches are routed by object name through
 * GimmicAction, and Update watches for a swipe that wipes dirt off the tongs. The chain goes: take
 * the tongs, swipe them clean, use them on the pot ball to get three balls, place the balls in
 * three inputs, turn each to the right facing, press OK, then use the magician key on the far
 * door. Several steps are unlocked only in BackBtnAction, keyed to the value SerifuCnt has when
 * the upper screen closes.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt09 : MonoBehaviour
{
	//-------------------------------
	// 表示物オブジェクト.
	//-------------------------------

	//マネージャー.
	public BtnManager BM;
	public ItemManager IM;
	public CharacterManager CM;

	public GameObject ClearObj;

	//上画面閉じるボタンオブジェクト.
	public GameObject UpScreenCloseBtn;
	//タッチボタンオブジェクト.
	public GameObject BtnTap;

	//テキストラベル.
	public UILabel TextLabel;
	//セリフテキスト.
	public TextList StageText;

	/// <summary>
	/// Index of the next dialogue entry to show; SerifuChange shows this entry and then increments
	/// it, so after a call it points one past what is on screen.
	/// </summary>
	int SerifuCnt;

	/// <summary>
	/// Each item has an up/use flag pair: UseItem cycles the pair, and the gimmick branches treat
	/// the item as held when either flag is set.
	/// </summary>
	bool tongs_useflg;
	bool tongs_upflg;
	bool ball01_useflg;
	bool ball01_upflg;
	bool ball02_useflg;
	bool ball02_upflg;
	bool ball03_useflg;
	bool ball03_upflg;
	bool magic_useflg;
	bool magic_upflg;

	//火バサミ
	public tk2dSprite St09_Tongs;
	public tk2dSprite Tongs_Dirt;
	public tk2dSprite Up_Tongs;
	/// <summary>
	/// Start_Pos holds the touch position at TouchPhase.Began; Direction_Pos is measured from it,
	/// not from the previous frame.
	/// </summary>
	Vector2 Start_Pos;
	Vector2 Direction_Pos;
	Vector2 End_Pos;

	//ポット.
	bool pot_flg;

	//ボール.
	public tk2dSprite St09_Ball_Dummy_01;
	public tk2dSprite St09_Ball_Dummy_02;
	public tk2dSprite St09_Ball_Dummy_03;

	//ボール入力.
	public tk2dSprite[] Input_sprt;
	/// <summary>
	/// Parallel to Input_sprt: each change of sprite or scale is applied to the same index in both
	/// arrays.
	/// </summary>
	public tk2dSprite[] Input_dummy;
	/// <summary>
	/// Alpha of the dirt overlay; Swipe only ever lowers it and never resets it.
	/// </summary>
	float dirt_alpha = 1f;
	/// <summary>
	/// Facing step of each of the three inputs, from 0 to 3, advanced by Input_Change and checked
	/// against 1, 2, 3 by Input_Check.
	/// </summary>
	int[] input_cnt = new int[3];

	//ボール入力決定ボタン.
	public tk2dSprite Btn_OK;
	public tk2dSprite Lamp_Ok;

	//魔法陣オブジェクト.
	public GameObject St09_Magic;

	//壁の上一部分が開く処理用.
	public tk2dSprite Box_Top_Open;
	public tk2dSprite Box_Top_Close;
	public tk2dSprite St09_Box;

	//奥のドア（ギミックが押せないように）.
	public GameObject Corridor_L_Door_02_Dummy;
	//奥のドア（押せるように）.
	public GameObject St09_Corridor_L_Door_02;

	//奥のドアを開く処理用.
	public tk2dSprite Corridor_L_Magician;

	//---------------------------------------------------------------
	// 初期化処理.
	//---------------------------------------------------------------
	void Start(){
		StartCoroutine("_Start");
	}

	//---------------------------------------------------------------
	// 更新処理.
	//---------------------------------------------------------------
	void Update(){
		// Runs every frame, whatever stage of the puzzle is active; it acts only on a
		// single-finger touch that hits a collider tagged "Touch".
		Swipe();
	}

	//---------------------------------------------------------------
	// 開始コルーチン.
	//---------------------------------------------------------------
	IEnumerator _Start(){
		// Waits one second before opening the text screen and showing entry 0 through
		// SerifuChange.
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");
		SerifuChange();
	}

	//-------------------------------
	// タッチボタンを押した時の処理.
	//-------------------------------
	public void SerifuChange(){
		// Looks one entry ahead: if the next entry is the "End" marker, the current line is the
		// last of its block, so the tap button is swapped for the close button. SerifuCnt + 1 must
		// be inside StageText.Data.
		AudioController.Play("btn_tap");

		//セリフテキストを取得し、現在セリフ番号からひとつ上の番号の先へ移行した時"End"だった場合.
		if (StageText.Data[SerifuCnt + 1].Charactor == "End") {
			//セリフ表示.
			StageTextProcessing(SerifuCnt);

			//タッチボタンを非表示.
			BtnTap.SetActive(false);
			//上画面を閉じるボタンを表示.
			UpScreenCloseBtn.SetActive(true);
		} else {
			//タッチボタンを表示.
			BtnTap.SetActive(true);
			//セリフ表示.
			StageTextProcessing(SerifuCnt);
		}
		
		//現在のセリフ番号を＋１する.
		SerifuCnt++;
	}

	//-------------------------------
	// セリフ表示処理.
	//-------------------------------
	void StageTextProcessing(int num){
		// Sets the speaker name, face, highlight and text from one entry, without touching
		// SerifuCnt, so the gimmick branches can show a one-off line and leave the dialogue
		// position alone.
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaFaceOn();
		CM.CharaSpotOn(StageText.Data[num].Charactor);
		// Turns the literal yen-sign "n" sequence stored in the text data into a real line break.
		TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
	}

	//-------------------------------
	// アイテム使用時の処理.
	//-------------------------------
	void UseItem(string SpriteName){
	
		//火バサミ.
		if (SpriteName == "st09_tongs") {
			// Each call moves the pair one step: (off, off) to up, (off, up) to used, (used, up)
			// back to (off, off); three calls return to the start. The state (used, not up) has no
			// branch and leaves the pair unchanged.
			if(!tongs_useflg && !tongs_upflg){
				tongs_upflg = true;
				return;
			}else if(!tongs_useflg && tongs_upflg){
				tongs_useflg = true;
				return;
			}else if(tongs_useflg && tongs_upflg){
				tongs_useflg = false;
				tongs_upflg = false;
				return;
			}
		}

		//ボール.
		if (SpriteName == "st09_ball_01") {
			if(!ball01_useflg && !ball01_upflg){
				ball01_upflg = true;
				return;
			}else if(!ball01_useflg && ball01_upflg){
				ball01_useflg = true;
				return;
			}else if(ball01_useflg && ball01_upflg){
				ball01_useflg = false;
				ball01_upflg = false;
				return;
			}
		}
		if (SpriteName == "st09_ball_02") {
			if(!ball02_useflg && !ball02_upflg){
				ball02_upflg = true;
				return;
			}else if(!ball02_useflg && ball02_upflg){
				ball02_useflg = true;
				return;
			}else if(ball02_useflg && ball02_upflg){
				ball02_useflg = false;
				ball02_upflg = false;
				return;
			}
		}
		if (SpriteName == "st09_ball_03") {
			if(!ball03_useflg && !ball03_upflg){
				ball03_upflg = true;
				return;
			}else if(!ball03_useflg && ball03_upflg){
				ball03_useflg = true;
				return;
			}else if(ball03_useflg && ball03_upflg){
				ball03_useflg = false;
				ball03_upflg = false;
				return;
			}
		}

		//魔術師（奥鍵）.
		if (SpriteName == "st00_magician") {
			if(!magic_useflg && !magic_upflg){
				magic_upflg = true;
				return;
			}else if(!magic_useflg && magic_upflg){
				magic_useflg = true;
				return;
			}else if(magic_useflg && magic_upflg){
				magic_useflg = false;
				magic_upflg = false;
				return;
			}
		}
	}

	//--------------------------------------
	// アイテムを使うのをやめた時(Destroy).
	//--------------------------------------
	public void ItemUseFlgOff(string SpriteName){
	
		//火バサミ.
		if (SpriteName == "st09_tongs") {
			// Clears both flags for the named item; a name matching no branch changes nothing.
			tongs_useflg = false;
			tongs_upflg = false;
		}

		//ボール.
		if (SpriteName == "st09_ball_01") {
			ball01_useflg = false;
			ball01_upflg = false;
		}
		if (SpriteName == "st09_ball_02") {
			ball02_useflg = false;
			ball02_upflg = false;
		}
		if (SpriteName == "st09_ball_03") {
			ball03_useflg = false;
			ball03_upflg = false;
		}

		//魔術師（奥鍵）.
		if (SpriteName == "st00_magician") {
			magic_useflg = false;
			magic_upflg = false;
		}
	}

	//-------------------------------
	// ギミック処理（タッチ）.
	//-------------------------------
	void GimmicAction(string GimmicName){

		//火バサミ（棚）.
		if(GimmicName == "St09_Tongs"){

			//火バサミを非表示にする.
			St09_Tongs.renderer.enabled = false;
			
			//火バサミが押せないようにする.
			St09_Tongs.collider.enabled = false;

			//火バサミを取得し、UIに追加する.
			IM.ItemGet(1);

			//上画面を開く.
			BM.UpScreen("st09_tongs");

			//上画面を閉じるボタン非表示.
			UpScreenCloseBtn.SetActive(false);

			//セリフ番号を設定し、切り替え.
			SerifuCnt = 17;
			// SerifuChange shows entry 17 and leaves SerifuCnt at 18.
			SerifuChange();
		}

		//ポット.
		if(GimmicName == "St09_Pot"){

			// The first pot touch plays the block from entry 22 (SerifuCnt becomes 23); every
			// later touch shows entry 26 only, with SerifuCnt unchanged.
			if(!pot_flg){
				//上画面を閉じるボタン非表示.
				UpScreenCloseBtn.SetActive(false);

				//セリフ番号を設定し、切り替え.
				SerifuCnt = 22;
				SerifuChange();

				pot_flg = true;
			}else{
				//上画面表示指定.
				CM.upscreen_mode = true;

				//セリフ表示.
				StageTextProcessing(26);
			}
		}

		//ボール（ダミー）.
		if(GimmicName == "St09_Ball_Dummy_01"){
		
			//火バサミを持っているかどうか.
			if(tongs_useflg || tongs_upflg){

				//火バサミを持っていない状態にする.
				tongs_useflg = false;
				tongs_upflg = false;

				//ボールのタッチ判定を無効化し、非表示にする.
				St09_Ball_Dummy_01.collider.enabled = false;
				// One touch on the first dummy hides all three dummy balls and grants items 2, 3
				// and 4 together, so the other dummies need no handling of their own; without the
				// tongs held, entry 27 is shown instead.
				St09_Ball_Dummy_01.renderer.enabled = false;
				St09_Ball_Dummy_02.renderer.enabled = false;
				St09_Ball_Dummy_03.renderer.enabled = false;

				//ボールを３つとも取得し、UIに追加する.
				IM.ItemGet(2);
				// The three balls are granted as item 2, 3 and 4, in that order.
				IM.ItemGet(3);
				IM.ItemGet(4);

				//ポットの画面を閉じる.
				BM.BackBtnOnMouseDown("St09_Pot");

				//上画面を開く.
				BM.UpScreen("st09_ball_02");

				//上画面表示指定を解除.
				CM.upscreen_mode = false;

				//上画面を閉じるボタン非表示.
				UpScreenCloseBtn.SetActive(false);

				//セリフ番号を設定し、切り替え.
				SerifuCnt = 28;
				SerifuChange();
			}else{
				//上画面表示を指定.
				CM.upscreen_mode = true;

				//セリフ表示.
				StageTextProcessing(27);
			}
		}

		//宝箱.
		if(GimmicName == "St09_Box"){
			//ボール入力が足りない場合.
			if(!Input_sprt[0].renderer.enabled || !Input_sprt[1].renderer.enabled || !Input_sprt[2].renderer.enabled){
				//上画面表示を指定.
				CM.upscreen_mode = true;

				//セリフ表示.
				StageTextProcessing(32);
			}else{
				//上画面表示を指定.
				CM.upscreen_mode = true;

				//セリフ表示.
				StageTextProcessing(33);
			}
		}
		
		//ボール入力が揃っている場合のボールの向き変更処理.
		if (GimmicName.Contains ("Input_") && Input_sprt[0].renderer.enabled && Input_sprt[1].renderer.enabled && Input_sprt[2].renderer.enabled) {
			//Input_番号を取得.
			int input_num;
			// This runs before the placement branches below, so the touch that places the last
			// ball does not also turn it; the digits after "Input_" give a 1-based number, e.g.
			// "Input_03" gives 3 and input index 2.
			int.TryParse (GimmicName.Replace ("Input_", string.Empty), out input_num);

			//ボタン処理.
			Input_Change (input_num-1);
		}

		//"ボール入力決定ボタン".
		if(GimmicName == "Btn_OK"){
			//ボール入力チェック.
			Input_Check();
		}

		//ボール入力ボタン.
		if(GimmicName == "Input_02"){
		
			//ボールを持っているかどうか.
			if(ball01_useflg || ball01_upflg){
				
				//使用アイテム表示の変更.
				IM.UseItemViewDisable("st09_ball_01");
				
				//ボールを持っていない状態にする.
				ball01_useflg = false;
				// The mapping is crossed: Input_02 takes ball 01 into index 1, and Input_01 takes
				// ball 02 into index 0, while Input_03 takes ball 03 into index 2.
				ball01_upflg = false;

				//ボール入力を有効にする.
				Input_sprt[1].renderer.enabled = true;
				Input_dummy[1].renderer.enabled = true;

				//ボール入力が全て有効かどうか.
				if(Input_sprt[0].renderer.enabled && Input_sprt[1].renderer.enabled && Input_sprt[2].renderer.enabled){
			
					//入力決定ボタンを表示し、タッチ判定を有効にする.
					Btn_OK.renderer.enabled = true;
					// Each placement branch repeats this check, so OK appears on whichever
					// placement fills the last input, in any order.
					Btn_OK.collider.enabled = true;
				
					//セリフ表示.
					StageTextProcessing(33);
				}
			}
		}else if(GimmicName == "Input_01"){
			
			//ボールを持っているかどうか.
			if(ball02_useflg || ball02_upflg){
				
				//使用アイテム表示の変更.
				IM.UseItemViewDisable("st09_ball_02");
				
				//ボールを持っていない状態にする.
				ball02_useflg = false;
				ball02_upflg = false;

				//ボール入力を有効にする.
				Input_sprt[0].renderer.enabled = true;
				Input_dummy[0].renderer.enabled = true;

				//ボール入力が全て有効かどうか.
				if(Input_sprt[0].renderer.enabled && Input_sprt[1].renderer.enabled && Input_sprt[2].renderer.enabled){
					
					//入力決定ボタンを表示し、タッチ判定を有効にする.
					Btn_OK.renderer.enabled = true;
					Btn_OK.collider.enabled = true;

					//セリフ表示.
					StageTextProcessing(33);
				}
			}
		}else if(GimmicName == "Input_03"){
			
			//ボールを持っているかどうか.
			if(ball03_useflg || ball03_upflg){
				
				//使用アイテム表示の変更.
				IM.UseItemViewDisable("st09_ball_03");
				
				//ボールを持っていない状態にする.
				ball03_useflg = false;
				ball03_upflg = false;

				//ボール入力を有効にする.
				Input_sprt[2].renderer.enabled = true;
				Input_dummy[2].renderer.enabled = true;

				//ボール入力が全て有効かどうか.
				if(Input_sprt[0].renderer.enabled && Input_sprt[1].renderer.enabled && Input_sprt[2].renderer.enabled){
					
					//入力決定ボタンを表示し、タッチ判定を有効にする.
					Btn_OK.renderer.enabled = true;
					Btn_OK.collider.enabled = true;

					//セリフ表示.
					StageTextProcessing(33);
				}
			}
		}

		//奥ドア.
		if (GimmicName == "St09_Corridor_L_Door_02") {
			//魔術師の鍵を持っているかどうか.
			if(magic_useflg || magic_upflg){
				//上画面状態でないかどうか.
				if(!BM.system_mode){
					//使用アイテム表示の変更.
					IM.UseItemViewDisable("st00_magician");

					//魔術師（奥鍵）を持っていない状態にする.
					magic_useflg = false;
					// The key is used only outside system mode; if it is held while BM.system_mode
					// is set, both checks fail and the touch does nothing.
					magic_upflg = false;

					//魔術師（奥鍵）を表示にする.
					Corridor_L_Magician.renderer.enabled = true;

					//上押し出し画面を表示.
					BM.UpScreen("TextUp");

					//上画面を閉じるボタン非表示.
					UpScreenCloseBtn.SetActive(false);

					//セリフ番号を設定し、切り替え.
					SerifuCnt = 40;
					SerifuChange();

					//以下の処理を通らないように処理を終了する.
					return;
				}
			}

			//上画面状態でないかどうか.
			if(!BM.system_mode){

				//上押し出し画面を表示.
				BM.UpScreen("TextUp");

				//セリフ表示.
				StageTextProcessing(45);
			}
		}
	}

	//-------------------------------
	// タッチボタン処理.
	//-------------------------------
	public void TapBtnAction(){

		//設定セリフ番号で説定の処理.
		if(SerifuCnt == 39){
			//魔術師（奥鍵）を取得し、UIに追加する.
			IM.ItemGet(5);

			//宝箱の画面を閉じる.
			BM.BackBtnOnMouseDown("St09_Box");

			//上画面を開く.
			BM.UpScreen("st00_magician");

			//セリフ番号を設定し、切り替える.
			SerifuCnt = 38;
			// Only when SerifuCnt is 39: grants item 5, then resets to 38 so SerifuChange shows
			// entry 38 and leaves the counter back at 39.
			SerifuChange();
		}
	}

	//-------------------------------
	// 上押し出し画面を閉じる処理.
	//-------------------------------
	public void BackBtnAction(){
	
		//上画面表示指定.
		CM.upscreen_mode = false;

		//設定セリフ番号ごとの設定処理.
		if(SerifuCnt == 16){
			// Each check matches the SerifuCnt left by the last SerifuChange, so a step unlocks
			// only when its dialogue block ends; e.g. the tongs pickup sets 17, and the tapped
			// lines run it up to 20.
			CM.CharaMultiMode("off");
		}
		//汚れが落ちるまでは火バサミをスワイプできる.
		if(SerifuCnt == 20 && !CM.st09_flg){
			// Once SwipeAction has set CM.st09_flg, closing at 20 no longer re-enables the tongs
			// collider, so the swipe cannot be started again.
			Up_Tongs.collider.enabled = true;
		}
		if(SerifuCnt == 25){
			St09_Ball_Dummy_01.collider.enabled = true;
		}
		if(SerifuCnt == 44){
			// SerifuCnt 44 is reached after the door block that began at 40, which triggers the
			// stage clear.
			StartCoroutine (BM.StageClear ());
		}
	}

	void UpScreenSerifu(string Name){
	}

	//---------------------------------------------------------------
	//　オブジェクトのアルファ値を0へ.
	//---------------------------------------------------------------
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb){

		float aTime = 0;
		while (aTime < sec) {
			// Time advances at half of deltaTime, so the fade lasts about twice sec; e.g. sec = 1
			// fades over about two seconds. The callback runs after the loop ends.
			aTime += Time.deltaTime/2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime/sec);
			yield return 0;
		}
		if (cb != null)cb();
		yield return 0;
	}

	//---------------------------------------------------------------
	//　オブジェクトのアルファ値を255へ.
	//---------------------------------------------------------------
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		
		float aTime = 0;
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			// Same timing as GoAlpha0, with alpha rising from 0 toward 1.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}
		if (cb != null)cb();
		yield return 0;
	}

	//---------------------------------------------------------------
	//　スワイプ処理（火バサミの汚れを落とす）.
	//---------------------------------------------------------------
	void Swipe(){
		// RGB is read each frame so that only alpha changes when the color is rebuilt.
		float r = Tongs_Dirt.color.r;
		float g = Tongs_Dirt.color.g;
		float b = Tongs_Dirt.color.b;

		//タッチしたかどうか.
		if(Input.touchCount == 1){
			//タッチ情報取得
			Touch touch = Input.GetTouch(0);
			// Any collider tagged "Touch" counts as a hit, not only the tongs.
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;

			//タッチしたオブジェクトがあるかどうか.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity) && hit.collider.tag == "Touch") {

				//最初にタッチしたかどうか.
				if (touch.phase == TouchPhase.Began) {
					//タッチ指座標 格納.
					Start_Pos = touch.position;

				//最初にタッチしてから動かしているかどうか.
				} else if (touch.phase == TouchPhase.Moved) {

					//'今回の座標 － 前回の座標を'.
					Direction_Pos = touch.position - Start_Pos;

					//指が右にスワイプされているかどうか.
					if(Direction_Pos.x > 0){
						// The drop per Moved frame is 0.0002 times the total rightward distance
						// from the touch start; e.g. at 100 px alpha falls by 0.02 that frame, and
						// at 150 px the next frame falls another 0.03, so holding far right speeds
						// it up.
						dirt_alpha = dirt_alpha-(Direction_Pos.x*0.0002f);
						Tongs_Dirt.color = new Color(r,g,b,dirt_alpha);
					}

					// Once alpha drops below 0.01 SwipeAction runs; it turns the tongs' collider
					// off, so the ray misses on the frames after.
					if(dirt_alpha < 0.01f){
						//汚れが落ちた時の処理へ
						SwipeAction();
						// Alpha is forced to exactly 0, because the last subtraction may leave it
						// just above or below.
						Tongs_Dirt.color = new Color(r,g,b,0);
					}
				}
			}
		}
	}

	//---------------------------------------------------------------
	//　汚れが落ちた時の処理.
	//---------------------------------------------------------------
	void SwipeAction(){
		
		//st09_flgをtrueにして、火バサミのクリア処理を通れるようにする.
		CM.st09_flg = true;

		//火バサミ台座のタッチ判定を無効化する.
		Up_Tongs.collider.enabled = false;

		//セリフ表示.
		StageTextProcessing(21);
	}

	//---------------------------------------------------------------
	//　ボール入力処理.
	//---------------------------------------------------------------
	void Input_Change(int num){

		//ボール入力状態のカウントが３と同じかどうか.
		if (input_cnt [num] == 3) {
			//カウントを０にする.
			input_cnt [num] = 0;
		} else {
			//カウントを１増やす.
			input_cnt [num]++;
		}

		//ボール入力ボタンが0か2かどうか.
		if(num == 0 || num == 2){
			// The step wraps 3 to 0; steps 0 to 2 show the front, side and back sprites, and step
			// 3 mirrors the side sprite with x scale -1, which step 0 undoes. Inputs 0 and 2 use
			// the _01 sprites, input 1 the _02 set.
			switch (input_cnt [num]) {
			case 0:

				//ボール入力の左右逆行を解除する.
				Input_sprt [num].transform.localScale = new Vector3 (1, Input_sprt [num].transform.localScale.y, 1);
				Input_dummy [num].transform.localScale = new Vector3 (1, Input_dummy [num].transform.localScale.y, 1);

				//ボールの向きを正面(0)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_front_01");
				Input_dummy [num].SetSprite ("st09_ball_front_01");
				break;
			case 1:

				//ボールの向きを横(1)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_side_01");
				Input_dummy [num].SetSprite ("st09_ball_side_01");
				break;
			case 2:

				//ボールの向きを後ろ(2)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_back_01");
				Input_dummy [num].SetSprite ("st09_ball_back_01");
				break;
			case 3:

				//ボール入力の左右を逆行にする.
				Input_sprt [num].transform.localScale = new Vector3 (-1, Input_sprt [num].transform.localScale.y, 1);
				Input_dummy [num].transform.localScale = new Vector3 (-1, Input_dummy [num].transform.localScale.y, 1);

				//ボールの向きを逆行した横(3)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_side_01");
				Input_dummy [num].SetSprite ("st09_ball_side_01");
				break;
			}
		}else if(num == 1){
		
			//ボール入力ボタンが1.
			switch (input_cnt [num]) {
			// Unlike inputs 0 and 2, step 0 on input 1 also resets y scale to 1.
			case 0:

				//ボール入力の左右逆行を解除する.
				Input_sprt [num].transform.localScale = new Vector3 (1, 1, 1);
				Input_dummy [num].transform.localScale = new Vector3 (1, 1, 1);

				//ボールの向きを正面(0)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_front_02");
				Input_dummy [num].SetSprite ("st09_ball_front_02");
				break;
			case 1:

				//ボールの向きを横(1)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_side_02");
				Input_dummy [num].SetSprite ("st09_ball_side_02");
				break;
			case 2:

				//ボールの向きを後ろ(2)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_back_02");
				Input_dummy [num].SetSprite ("st09_ball_back_02");
				break;
			case 3:

				//ボール入力の左右を逆行にする.
				Input_sprt [num].transform.localScale = new Vector3 (-1, Input_sprt [num].transform.localScale.y, 1);
				Input_dummy [num].transform.localScale = new Vector3 (-1, Input_dummy [num].transform.localScale.y, 1);

				//ボールの向きを逆行した横(3)に変更する.
				Input_sprt [num].SetSprite ("st09_ball_side_02");
				Input_dummy [num].SetSprite ("st09_ball_side_02");
				break;
			}
		}
	}

	//---------------------------------------------------------------
	//　ボール入力におけるクリア処理.
	//---------------------------------------------------------------
	void Input_Check(){
		
		//もしすべて適した状態だったら.
		if (input_cnt [0] == 1 && input_cnt [1] == 2 && input_cnt [2] == 3) {
			
			//ボール入力のタッチ判定を無効化する.
			for (int i = 0; i < Input_sprt.Length; i++) {
				// Reaching here needs the steps 1, 2, 3: input 0 on its side, input 1 back, input
				// 2 mirrored side; from fresh that is one touch on Input_01, two on Input_02 and
				// three on Input_03.
				Input_sprt[i].collider.enabled = false;
			}

			//奥ドア（ギミック不可版）のタッチ判定を無効化する.
			Corridor_L_Door_02_Dummy.collider.enabled = false;

			//奥ドア（ギミック可能版）のタッチ判定を有効化する.
			St09_Corridor_L_Door_02.collider.enabled = true;

			//ボール入力ボタンのタッチ判定を無効化する.
			Btn_OK.collider.enabled = false;

			//宝箱のタッチ判定を無効化する.
			St09_Box.collider.enabled = false;

			//上画面表示指定を解除.
			CM.upscreen_mode = false;

			//上画面を閉じるボタン表示を_非表示化.
			UpScreenCloseBtn.SetActive(false);

			//ランプ_表示.
			Lamp_Ok.renderer.enabled = true;

			//魔法陣表示化.
			St09_Magic.SetActive(true);

			//壁の上一部分を開いた状態の表示にする.
			Box_Top_Open.renderer.enabled = true;
			// The open and closed sprites are swapped so that exactly one of them is shown.
			Box_Top_Close.renderer.enabled = false;

			//セリフ番号を設定し、切り替え.
			SerifuCnt = 35;
			// Shows entry 35 and leaves SerifuCnt at 36; a wrong combination shows entry 34 and
			// leaves the inputs as they are.
			SerifuChange();
		}else{
		
			//上画面表示指定.
			CM.upscreen_mode = true;

			//セリフ表示.
			StageTextProcessing(34);
		}
	}
}
