/*
 * Runs a stage's scenes with a dialogue cursor: SerifuChange shows StageText.Data[SerifuCnt] and
 * advances it, TapBtnAction and BackBtnAction branch on the value a run leaves, and GimmicAction
 * reacts to tapped object names. The core is a timed fight. TapBtnAction at 14 starts Quake and
 * ZombieIn, and BackBtnAction at 14 starts the timer and the red overlay. Ten hits in GimmicAction
 * end the fight through ZombieOut, while a timer reaching zero leads to RedScreen2 and
 * BM.GameOver. A later three-dial puzzle, opened with the picture item, is set by Input_Action and
 * judged by Input_Check.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt04 : MonoBehaviour {	
	public BtnManager BM;					// ボタンマネージャー
	public ItemManager IM;					// アイテムマネージャー
	public CharacterManager CM;				// キャラクターマネージャー
	public GameObject ClearObj;				// クリアオブジェクト
	public GameObject UpScreenCloseBtn;		// アップスクリーンクローズボタン
	public GameObject BtnTap;				// ボタンタップ
	public UILabel TextLabel;				// テキストラベル
	public TextList StageText;				// ステージテキスト
	int SerifuCnt;							// セリフカウンタ
	public GameObject TopToolBar;			// トップツールバー
	public GameObject BottomToolBar;		// ボトムツールバー
	public UISprite Menu_Btn;

	//---------------------------------------------
	// アイテム所持関連
	//---------------------------------------------
	// ステージ3：手帳
	bool pic_useflg;
	/// <summary>
	/// Together with pic_useflg this forms the picture item's selection cycle in UseItem; either
	/// flag being set counts as selected for Up_Box.
	/// </summary>
	bool pic_upflg;

	//---------------------------------------------
	// 背景6関連
	//---------------------------------------------
	public Animation st04_quake_anim;				// アニメーション
	public Animation st04_zombie_anim;				// アニメーション
	public tk2dSprite St04_Zombie_01;				// ゾンビ
	public tk2dSprite St04_RedScreen;				// 赤い画面
	public GameObject St04_ZombieCollider;			// ゾンビコライダー
	/// <summary>
	/// Hits landed during the fight; the tenth hit ends it.
	/// </summary>
	int tap_cnt;
	/// <summary>
	/// Set on the tenth hit so that RedScreen leaves its loop.
	/// </summary>
	bool zombie_dead;
	
	//---------------------------------------------
	// 背景7関連
	//---------------------------------------------
	public GameObject St04_Book_Under;				// アイテム1
	public GameObject St04_Marron;					// エンドンのマロン
	
	//---------------------------------------------
	// 背景8関連
	//---------------------------------------------
	public tk2dSprite St04_Pic_Dummy;				// アイテム3
	
	//---------------------------------------------
	// 背景9関連
	//---------------------------------------------
	public tk2dSprite Box_Top_Close;				// 開いてないボックス
	public tk2dSprite Box_Top_Open;					// 開いてるボックス
	public tk2dSprite Lamp_Normal;					// 通常ランプ	
	public tk2dSprite Lamp_Ok;						// クリアランプ	
	public tk2dSprite[] Input_sprt;					// 入力スプライト
	public tk2dSprite Btn_Ok;						// OKボタン
	public tk2dSprite Up_Box;						// 説明文ボタン	
	/// <summary>
	/// Dial positions 0 to 3, one per Input_sprt entry, so Input_sprt needs at least three entries.
	/// </summary>
	int[] input_cnt = new int[3];					// 入力カウント
	
	//---------------------------------------------
	// 背景10関連
	//---------------------------------------------
	public tk2dSprite Room_Witch_Sword;				// 刀
	
	//---------------------------------------------
	// タイマー
	//---------------------------------------------
	bool timer_on;
	/// <summary>
	/// Seconds left in the fight. Timer counts it down only while timer_on is set, and nothing in
	/// this class resets it.
	/// </summary>
	float timer_cnt = 5.0f;

	void Start () {
		StartCoroutine("_Start");
	}
	
	void Update () {
		// The timer advances only after BackBtnAction at 14 sets timer_on. It stops when it
		// expires or on the tenth hit.
		if(timer_on){
			Timer();
		} else {
			return;
		}
	}

	/// <summary>
	/// After one second it opens the text panel, stops the up-screen sound, enters multi mode and
	/// shows entry 0.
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
		// Shows entry SerifuCnt and advances the cursor. If the next entry's Charactor is "End",
		// the tap button is hidden and the close button shown; Data needs an entry at SerifuCnt +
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
		// Updates the name, face, up image and location from the entry's Charactor, and sets the
		// text with "¥n" turned into line breaks. The cursor is left alone.
		CM.CharaNameChange(StageText.Data[num].Charactor);			//キャラクターの名前
		CM.CharacterFaceChange(StageText.Data[num].Charactor);		//キャラクターの顔
		CM.CharaUpOn(StageText.Data[num].Charactor);				//アップの画像
		CM.CharaFaceOn();											//顔の画像
		CM.CharaSpotOn(StageText.Data[num].Charactor);				//どこ画像表示
		TextLabel.text = StageText.Data[num].Text.Replace( "¥n", "\n" );
	}
	
	// アイテム使用
	void UseItem(string SpriteName){		
		// Moves the picture item one step along off → up → up and use → off.
		if(SpriteName == "st04_pic"){
			if(pic_useflg == false && pic_upflg == false){
				pic_upflg = true;
			} else if(pic_useflg == false && pic_upflg == true){
				pic_useflg = true;
			} else if(pic_useflg == true && pic_upflg == true){
				pic_useflg = false;
				pic_upflg = false;
			}
		}
	}
	
	/// <summary>
	/// Clears both picture flags, so the UseItem cycle starts again from off.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName){		
		if(SpriteName == "st04_pic"){		
			pic_useflg = false;
			pic_upflg = false;
		}
	}
	
	//---------------------------------------------
	// ギミック判定
	//---------------------------------------------
	private void GimmicAction(string GimmicName){
		//背景6-->背景7(赤い本)
		if(GimmicName == "St04_Zombie_01" || GimmicName == "Room_Witch_Sword"){
			// Tapping the zombie or the sword counts a hit. On hit ten the zombie collider, the
			// timer and both red-screen coroutines stop, overlay alpha is set to 0 and ZombieOut
			// fades the zombie. The sword collider stays on until ZombieOut, so tap_cnt can pass
			// 10 without repeating this.
			tap_cnt++;
			AudioController.Play("sword");
			st04_zombie_anim.Play("St04_Zombie_Damage");
			if(tap_cnt == 10){
				AudioController.Play("zombie_end");
				St04_Zombie_01.collider.enabled = false;
				zombie_dead = true;
				timer_on = false;			// タイマーストップ
				Menu_Btn.collider2D.enabled = true;
				StopCoroutine("RedScreen");
				StopCoroutine("RedScreen2");
				St04_RedScreen.color = new Color(
					St04_RedScreen.color.r, 
					St04_RedScreen.color.g, 
					St04_RedScreen.color.b, 0);
				StartCoroutine("ZombieOut");
			}
		}
		
		// 背景6：サブ画像の本
		if(GimmicName == "St04_Book"){
			// Opens the book in up-screen mode with the one-off entry 56.
			CM.upscreen_mode = true;
			StageTextProcessing(56);
 		}
		
		// 背景7：赤い本
		if(GimmicName == "St04_Book_Under"){
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 29;
			SerifuChange();
 		}
		
		// 背景10：アップした後、アイテム1獲得
		if(GimmicName == "Item1"){
			// Closes the cake up view, opens the picture's up view, hides the dummy picture and
			// starts entry 58.
			BM.BackBtnOnMouseDown("St04_Cake");
			BM.UpScreen("st04_pic");
			St04_Pic_Dummy.renderer.enabled = false;
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 58;
			SerifuChange();
		}
		
		// 背景9：日記
		if(GimmicName == "St04_Dish"){
			CM.upscreen_mode = true;
			StageTextProcessing(61);
		}
		
		// 背景9：入力
		if(GimmicName.Contains("Input_")){
			int num;
			// The number after "Input_" selects dial num - 1, which Input_Action turns at once.
			int.TryParse( GimmicName.Replace( "Input_" , string.Empty ) , out num );
			Input_Action(num - 1);		
		}

		// 背景9：OKボタン
		if(GimmicName == "Btn_OK"){
			// The dials are judged only when OK is tapped.
			Input_Check();
		}

		// 背景9：箱
		if(GimmicName == "St04_Box"){
			CM.upscreen_mode = true;
			StageTextProcessing(62);
		}
		
		// 背景9：箱アップ
		if(GimmicName == "Up_Box"){
			// With the picture selected, the box reveals the dials and the OK button and disables
			// its own collider; otherwise the tap does nothing.
			if(pic_useflg == true || pic_upflg == true){
				IM.UseItemViewDisable("st04_pic");
				pic_useflg = false;
				pic_upflg = false;
				for(int i = 0;Input_sprt.Length > i;i++){
					Input_sprt[i].renderer.enabled = true;
					Input_sprt[i].collider.enabled = true;
				}
				Btn_Ok.renderer.enabled = true;
				Btn_Ok.collider.enabled = true;
				Up_Box.collider.enabled = false;
			}
		}
	}
	
	//---------------------------------------------
	// タップボタン(セリフが戻ったりするやつ)
	//---------------------------------------------
	public void TapBtnAction(){
		//ゾンビと戦える処理
		if(SerifuCnt == 14){
			// At 14 the panel closes, UiBtn[2] is disabled and Quake begins. The cursor stays at
			// 14 through ZombieIn, so BackBtnAction sees 14 when the zombie's up view closes.
			BM.BackBtnOnMouseDown("TextUp");
			BM.UiBtn[2].enabled = false;
			StartCoroutine("Quake");
		}
		if(SerifuCnt == 60){
			// At 60 the picture up view is closed and entry 59, the last shown, appears again with
			// the cursor back at 60.
			BM.BackBtnOnMouseDown("st04_pic");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 59;
			SerifuChange();
		}
	}
	
	//---------------------------------------------
	// バックボタン(ゲームクリアでロンリに戻る)
	//---------------------------------------------
	public void BackBtnAction(){
		CM.upscreen_mode = false;
		//冒険開始
		if(SerifuCnt == 14){
			// At 14 the fight starts: the zombie and the sword become tappable, the five-second
			// timer runs, the menu collider is turned off and the red overlay starts rising.
			Room_Witch_Sword.collider.enabled = true;
			St04_Zombie_01.collider.enabled = true;
			timer_on = true;
			BM.UiBtn[2].SetActive(false);
			Menu_Btn.collider2D.enabled = false;
			StartCoroutine("RedScreen");
		}
		if(SerifuCnt == 28){
			// At 28 the fight's dialogue is over, so multi mode ends and UiBtn[2] is enabled
			// again.
			CM.CharaMultiMode("off");
			BM.UiBtn[2].enabled = true;
		}
		if(SerifuCnt == 55){
			St04_Book_Under.collider.enabled = false;
			BM.UiBtn[2].SetActive(true);
		}
		if(SerifuCnt == 66){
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
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec)
	{
		float aTime = 0;
		while(aTime < sec)
		{
			// Alpha is set to sec - aTime, with aTime growing by half the frame time; ZombieOut's
			// sec 1.0 fades from 1 to 0 in about two seconds.
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		yield return 0;
	}
	
	//---------------------------------------------
	// 透明255
	//---------------------------------------------
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec)
	{
		float aTime = 0;
		while(aTime < sec)
		{
			// Alpha is set to aTime / sec; ZombieIn's sec 0.5 reaches full alpha after about one
			// second.
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		yield return 0;
	}
	
	//---------------------------------------------
	// 揺れる
	//---------------------------------------------
	IEnumerator Quake(){
		AudioController.Play("door_a");
		AudioController.Play("door_open");		
		st04_quake_anim.Play("St04_Quake_Bg6");
		// The zombie collider turns on as the quake starts; after one second ZombieIn takes over.
		St04_ZombieCollider.collider.enabled = true;
		yield return new WaitForSeconds(1);
		StopCoroutine("Quake");
		StartCoroutine("ZombieIn");
	}

	//---------------------------------------------
	// ゾンビ登場
	//---------------------------------------------
	IEnumerator ZombieIn(){
		// After the fade-in the zombie music starts. The one-off entry 13 is shown in up-screen
		// mode, and the cursor stays at 14.
		yield return StartCoroutine(GoAlpha255(St04_Zombie_01,0.5f));
		AudioController.PlayMusic("zombie_bgm");
		BM.UpScreen("TextUp");
		CM.upscreen_mode = true;		
		StageTextProcessing(13);
		StopCoroutine("ZombieIn");
	}
	
	//---------------------------------------------
	// ゾンビ退場
	//---------------------------------------------
	IEnumerator ZombieOut(){
		// The music fades over one second while the zombie fades out. Then both colliders go off
		// and dialogue resumes at entry 15.
		AudioController.StopMusic(1.0f);
		yield return StartCoroutine(GoAlpha0(St04_Zombie_01,1.0f));
		St04_ZombieCollider.collider.enabled = false;
		Room_Witch_Sword.collider.enabled = false;
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		SerifuCnt = 15;
		SerifuChange();
		StopCoroutine("ZombieOut");
	}
	
	//---------------------------------------------
	// タイマー
	//---------------------------------------------
	private void Timer(){
		// Counts down the frame time from 5 seconds. At zero the toolbars are hidden, the rising
		// overlay stops and RedScreen2 takes over until game over.
		timer_cnt -= Time.deltaTime;
		if(timer_cnt <= 0){
			timer_on = false;
			TopToolBar.SetActive(false);
			BottomToolBar.SetActive(false);
			StopCoroutine("RedScreen");
			StartCoroutine("RedScreen2");
		}
	}

	//---------------------------------------------
	// 赤い画面が点滅
	//---------------------------------------------
	IEnumerator RedScreen(){
		// rTime grows by half the frame time up to 4, with alpha (rTime / 4) × 0.5882353. The
		// five-second timer stops this at rTime about 2.5, which gives alpha about 0.37, and a
		// zombie death ends the loop at once.
		float rTime = 0;
		while(rTime < 4)
		{
			if(zombie_dead == true){
				break;
			} else {
			rTime += Time.deltaTime / 2;
				St04_RedScreen.color = new Color(
					St04_RedScreen.color.r, 
					St04_RedScreen.color.g, 
					St04_RedScreen.color.b, 
					(rTime / 4) * 0.5882353f);
			yield return 0;
			}
		}
		yield return 0;
	}

	//---------------------------------------------
	// 赤い画面が点滅
	//---------------------------------------------
	IEnumerator RedScreen2(){
		// Starts at rTime 0.627451, which is alpha about 0.31, and sets alpha to rTime / 2 until
		// rTime reaches 2. That takes about 2.7 seconds, after which BM.GameOver starts.
		float rTime = 0.627451f;
		while(rTime < 2)
		{
			rTime += Time.deltaTime / 2;
			St04_RedScreen.color = new Color(
				St04_RedScreen.color.r, 
				St04_RedScreen.color.g, 
				St04_RedScreen.color.b, 
				(rTime / 2));
			yield return 0;
		}
		StopCoroutine("RedScreen2");
		StartCoroutine(BM.GameOver());
		yield return 0;
	}

	
	//---------------------------------------------
	// 入力画面3
	//---------------------------------------------
	void Input_Action(int num){
		// Each tap turns dial num one step and wraps 3 back to 0, giving 0°, -90°, 180° and 90°
		// about z. For example, three taps on Input_2 set input_cnt[1] to 3 and turn it to 90°.
		if(input_cnt[num] == 3){
			input_cnt[num] = 0;
		} else {
			input_cnt[num]++;
		}
		switch(input_cnt[num]){
			case 0:
				Input_sprt[num].transform.localEulerAngles = new Vector3(0,0,0);
				break;
			case 1:
				Input_sprt[num].transform.localEulerAngles = new Vector3(0,0,-90);
				break;
			case 2:
				Input_sprt[num].transform.localEulerAngles = new Vector3(0,0,180);
				break;
			case 3:
				Input_sprt[num].transform.localEulerAngles = new Vector3(0,0,90);
				break;
		}
	}
	
	void Input_Check(){
		// The box opens only when the dials read 0, 3, 2. Success locks the dials and OK, swaps
		// the box and lamp sprites, shows St04_Marron and starts entry 64. Any other setting shows
		// the one-off entry 63 and leaves the dials as set.
		if(input_cnt[0] == 0 
		 && input_cnt[1] == 3
		 && input_cnt[2] == 2){
			for(int i = 0;Input_sprt.Length > i;i++){
				Input_sprt[i].collider.enabled = false;
			}
			Btn_Ok.collider.enabled = false;
			Box_Top_Close.renderer.enabled = false;
			Box_Top_Open.renderer.enabled = true;
			Lamp_Normal.renderer.enabled = false;
			Lamp_Ok.renderer.enabled = true;
			St04_Marron.SetActive(true);
			UpScreenCloseBtn.SetActive(false);			
			SerifuCnt = 64;
			SerifuChange();	
		} else {
			StageTextProcessing(63);
		}
	}
}
