/*
 * Runs a second stage's dialogue and puzzle chain with the same SerifuCnt scheme: SerifuChange
 * shows the line at the counter and advances it, and click handlers jump the counter to scene
 * starts. The chain runs from the pizza cutter to the cut pizza, a three digit code on the
 * pumpkin's back, and a switch whose coroutine flashes in a door. A device tilt then plays the
 * dog's animation, and the opened door clears the stage. Update polls the accelerometer only while
 * switch_on is set. jack_tgl makes BackBtnAction return from the pumpkin's back to its front.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt02 : MonoBehaviour
{
	public BtnManager BM;
	public ItemManager IM;
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	private int SerifuCnt;
	public tk2dSprite St02_PizzaCutter;	// ピザカッターです
	private bool cut_useflg;
	private bool cut_upflg;
	public GameObject St02_Jack;
	private bool jack_tgl;
	public tk2dSprite[] input_sprt;
	public tk2dSprite btn_ok;
	/// <summary>
	/// Current digit of each of the three code slots, 0 to 9; slot i is drawn by input_sprt[i], so
	/// input_sprt needs at least three entries.
	/// </summary>
	private int[] input_num = new int[3];
	private bool switch_on;
	public float katamuki_x;
	
	public tk2dSprite Jack_Top;
	public tk2dSprite St02_Switch; 				//スイッチです
	public tk2dSprite Living_L_Pumpkin;
	public tk2dSprite Living_L_Door_Close;	// 犬のトイレに入れるドアです
	public tk2dSprite Living_L_Door_Open;
	public tk2dSprite St02_Pizza;
	public Animation st02_dog_anim;
	public tk2dSprite Living_L_Dog;
	public tk2dSprite Living_L_Door_Flash;
	public GameObject BottomToolbarAnchor;

	
	void Start()
	{
		StartCoroutine ("_Start");
	}
	
	void Update()
	{
		if(switch_on == true)
		{
			// Polled every frame only while switch_on is true; an x acceleration below -0.5 means
			// the device is tilted well to one side and starts the dog sequence.
			katamuki_x = Input.acceleration.x;
			if(katamuki_x < -0.5f)
			{
				StartCoroutine("KatamukiAction");
			}
			else
			{
				return;
			}
		}
	}
	
	IEnumerator _Start()
	{
		// 1秒ディレイ
		yield return new WaitForSeconds(1.0f);
		BM.TextUp("TextUp");
		// 画面拡大のSEをストップ
		AudioController.Stop("upscreen");
		
		// ステージ演出
		// キャラを左右に並べて表示する操作
		CM.CharaMultiMode("on");
		
		// セリフ
		SerifuChange();
	}
	
	public void SerifuChange()
	{
		// SE再生
		AudioController.Play("btn_tap");
		
		
		// 次のセリフがEndだったらBtnTapを非表示とする
		if(StageText.Data[SerifuCnt + 1].Charactor == "End")
		{
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}
		else
		{
			BtnTap.SetActive(true);
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt += 1;
	}
	
	private void StageTextProcessing(int num)
	{
		CM.CharaNameChange(StageText.Data[num].Charactor);	                // キャラの名前
		CM.CharacterFaceChange(StageText.Data[num].Charactor);	            //表情差分
		CM.CharaUpOn(StageText.Data[num].Charactor);	                    // キャラの画像ON
		CM.CharaFaceOn();	                                                // 表情差分の画像ON
		CM.CharaSpotOn(StageText.Data[num].Charactor);	                    // キャラスポットライト
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}
	
	
	// アイテムの使用フラグを管理
	private void UseItem(string SpriteName)
	{
		if(SpriteName == "st02_cutter")
		{
			// Cycles the cutter flags through none, up only, both, then none; Up_Pizza accepts
			// either flag as holding the cutter.
			if(cut_useflg == false && cut_upflg == false)
			{
				cut_upflg = true;
			}
			else if(cut_useflg == false && cut_upflg == true)
			{
				cut_useflg = true;
			}
			else if(cut_useflg == true && cut_upflg == true)
			{
				cut_useflg = false;
				cut_upflg = false;
			}	
		}
	}
	// アイテムの使用フラグをOFFにする
	public void ItemUseFlgOff(string SpriteName)
	{
		if(SpriteName == "st02_cutter")
		{
			cut_useflg = false;
			cut_upflg = false;
		}
	}
	
	// ギミック
	private void GimmicAction(string GimmicName)
	{
		//リビングのキッチンに置いてあるピザをクリックしたら(2度目以降)
		if(GimmicName == "St02_Pizza")
		{
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = true;
			SerifuCnt = 25;
			SerifuChange();
		}
		
		//ピザカッターギミック
		if(GimmicName == "St02_PizzaCutter")
		{
			St02_PizzaCutter.renderer.enabled = false;
			St02_PizzaCutter.collider.enabled = false;
			// 所持アイテムの追加
			IM.ItemGet(1); 	// 所持アイテム数を増やす
			BM.UpScreen("st02_cutter");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 28;
			SerifuChange();
		}
		
		//上画面ピザギミック（ピザカッターが持ってない時はクリック判定なし）
		if(GimmicName == "Up_Pizza")
		{
			if(cut_useflg == true || cut_upflg == true)
			{
				// 使用してるアイテムを非表示とする
				IM.UseItemViewDisable("st02_cutter");
				
				CM.upscreen_mode = false;
				cut_useflg = false;
				cut_upflg = false;
				// 所持アイテムの追加
				IM.ItemGet(2); 	// 所持アイテム数を増やす
				BM.BackBtnOnMouseDown("St02_Pizza");
				BM.UpScreen("st02_piece");
				St02_Pizza.SetSprite("st02_pizza_02");
				St02_Pizza.collider.enabled = false;
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 32;
				SerifuChange();
			}
		}
		
		//リビングのカボチャクリック
		if(GimmicName == "St02_Jack")
		{
			CM.upscreen_mode = true;
			StageTextProcessing(36);
		}
		
		//カボチャの正面クリック
		if(GimmicName == "St02_JackFront")
		{
			BM.BackBtnOnMouseDown("St02_Jack");
			BM.UpScreen("St02_JackBack");
			CM.upscreen_mode = true;
			StageTextProcessing(37);
			jack_tgl = true;
		}
		
		//テンキー入力値
		if(GimmicName.Contains("Input_"))
		{
			int num;
			// "Input_1".."Input_3" map to digit slots 0..2. A suffix that fails to parse leaves
			// num at 0, and the index becomes -1.
			int.TryParse(GimmicName.Replace("Input_",string.Empty),out num);
			Input_Change(num - 1);
		}
		
		//テンキー確定ボタン
		if(GimmicName == "Btn_Ok")
		{
			Input_Check();
		}
		
		//裏画面にあるスイッチクリック
		if(GimmicName == "St02_Switch")
		{
			Living_L_Pumpkin.collider.enabled = true;
			St02_Jack.collider.enabled = false;
			St02_Switch.collider.enabled = false;
			St02_Switch.renderer.enabled = false;
			StartCoroutine("SwitchAction");
		}
		
		//犬がドアを開けた
		if(GimmicName == "Living_L_Door_Close")
		{
			Living_L_Door_Close.renderer.enabled = false;
			Living_L_Door_Close.collider.enabled = false;	
			MyExtention.SetActive(Living_L_Door_Open, true);
		}
		
		//開いてるドアをクリック
		if(GimmicName == "Living_L_Door_Open")
		{
			StartCoroutine(BM.StageClear());
		}
		
		//犬をクリックしたらセリフ
		if(GimmicName == "Living_L_Dog")
		{
			BM.TextUp("TextUp");
			StageTextProcessing(46);
			UpScreenCloseBtn.SetActive(true);
		}
	}
	
	// タップするための当たり判定
	public void TapBtnAction()
	{
		if(SerifuCnt == 30)
		{
			BM.BackBtnOnMouseDown("st02_cutter");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 29;
			SerifuChange();
		}
		if(SerifuCnt == 34)
		{
			BM.BackBtnOnMouseDown("st02_piece");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 33;
			SerifuChange();
		}
		if(SerifuCnt == 42)
		{
			// At count 42 the switch becomes clickable, and the close, tap and toolbar controls
			// are hidden.
			St02_Switch.collider.enabled = true;
			UpScreenCloseBtn.SetActive(false);
			BtnTap.SetActive(false);
			BottomToolbarAnchor.SetActive(false);
		}
	}
	
	// [X]ボタンを押した時のキャラ演出ON/OFF
	public void BackBtnAction()
	{
		CM.upscreen_mode = false;
		//キッチンが出てくるセリフが終了したとき
		if(SerifuCnt == 24)
		{
			CM.CharaMultiMode("off");
		}
		// カボチャの裏セリフが終わって表画面に戻る判定猶予
		if(jack_tgl == true)
		{
			BM.BackBtnOnMouseDown("St02_JackBack");
			BM.UpScreen("St02_Jack");
			CM.upscreen_mode = true;
			StageTextProcessing(36);
			jack_tgl = false;
		}
	}

	private void UpScreenSerifu(string Name)
	{	
	}

	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec)
	{
		float aTime = 0;
		while(aTime < sec)
		{			
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		yield return 0;
	}

	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec)
	{
		float aTime = 0;
		while(aTime < sec)
		{			
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}	
		yield return 0;
	}
	/// <summary>
	/// Steps a slot's digit up by one and wraps 9 to 0; from 0, three taps give 3 and the sprite
	/// becomes "tenkey_num_3". num must be 0 to 2.
	/// </summary>
	private void Input_Change(int num)
	{
		if(input_num[num] == 9)
		{
			input_num[num] = 0;
		}
		else
		{
			input_num[num]++;
		}
		
		input_sprt[num].SetSprite("tenkey_num_" + input_num[num]);
	}
	private void Input_Check()
	{
		if(input_num[0] == 3 && input_num[1] == 1 && input_num[2] == 8)
		{
			for(int i = 0; i < input_sprt.Length; i++)
			{
				input_sprt[i].collider.enabled = false;
			}
			btn_ok.collider.enabled = false;
			Input_ClearAction();
		}
		else
		{
			StageTextProcessing(38);
		}
	}
	private void Input_ClearAction()
	{
		CM.upscreen_mode = false;
		UpScreenCloseBtn.SetActive(false);
		Jack_Top.renderer.enabled = false;
		SerifuCnt = 39;
		SerifuChange();
	}
	IEnumerator SwitchAction()
	{
		// Waits a second, then hides UiBtn[1] during the flash. GoAlpha255 with 0.3 takes about
		// 0.6 seconds, since aTime grows by half of deltaTime. The closed door appears at full
		// flash, and the one second fade out takes about two seconds. Only then do the UI button
		// return, the dog become clickable and the tilt check get armed.
		yield return new WaitForSeconds(1.0f);
		BM.BackBtnOnMouseDown("St02_JackBack");
		NGUIExtention.SetActive(BM.UiBtn[1], false);
		jack_tgl = false;
		AudioController.Play("st10_magic");
		yield return StartCoroutine(GoAlpha255(Living_L_Door_Flash, 0.3f));
		Living_L_Door_Close.renderer.enabled = true;
		yield return StartCoroutine(GoAlpha0(Living_L_Door_Flash, 1f));
		NGUIExtention.SetActive(BM.UiBtn[1], true);
		Living_L_Dog.collider.enabled = true;
		switch_on = true;
		BottomToolbarAnchor.SetActive(true);
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		SerifuCnt = 42;
		SerifuChange();
	}
	IEnumerator KatamukiAction()
	{
		// switch_on is cleared first so Update does not start this coroutine again on later frames
		// while the device stays tilted.
		switch_on = false;
		Living_L_Dog.collider.enabled = false;
		// The door becomes tappable once the dog's clip has played to its end.
		st02_dog_anim.Play("St02_Dog_Move");
		yield return new WaitForSeconds(st02_dog_anim["St02_Dog_Move"].length);
		Living_L_Door_Close.collider.enabled = true;
	}
}
