/*
 * Runs one stage's dialogue and click puzzles: after a one second delay the first lines play, and
 * each line is read from StageText.Data at index SerifuCnt, which SerifuChange shows and then
 * advances. GimmicAction jumps SerifuCnt to a scene's first line on an object's first click and
 * replays one fixed line afterwards, using a flag per object. TapBtnAction and BackBtnAction test
 * the same counter to switch screens, so the numbers here must match the order of the text list.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt01 : MonoBehaviour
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
	// ギミック用フラグ
	private bool st01_food_flg;
	private bool st01_pic_flg;
	private bool st01_jack_flg;
	private bool st01_draw_flg;
	private bool st01_devil_flg;
	private int move_cnt;
	public GameObject St01_Living_R_Drawer;	// 右側リビング引き出し
	public tk2dSprite Living_R_Drawer;	//引き出し
	public tk2dSprite Item1;	// フォーク
	private bool item1_getflg;
	public tk2dSprite St01_DevilMask;	// 悪魔の仮面
	private bool mask_useflg;
	private bool mask_upflg;

	
	void Start() 
	{
		StartCoroutine ("_Start");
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
	
	/// <summary>
	/// Draws entry num without changing SerifuCnt, which is how repeat clicks replay a single line;
	/// the "¥n" marker in the text becomes a real line break.
	/// </summary>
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
		// Each call steps a cycle: no flags, then mask_upflg only, then both, then none again. A
		// state with only mask_useflg set matches no branch and stays unchanged.
		if(SpriteName == "st01_mask")
		{
			if(mask_useflg == false && mask_upflg == false)
			{
				mask_upflg = true;
			}
			else if(mask_useflg == false && mask_upflg == true)
			{
				mask_useflg = true;
			}
			else if(mask_useflg == true && mask_upflg == true)
			{
				mask_useflg = false;
				mask_upflg = false;
			}	
		}
	}
	// アイテムの使用フラグをOFFにする
	public void ItemUseFlgOff(string SpriteName)
	{
		if(SpriteName == "st01_mask")
		{
			mask_useflg = false;
			mask_upflg = false;
		}
	}
	
	// ギミック
	private void GimmicAction(string GimmicName)
	{
		//左側リビングのテーブルの真ん中の皿
		if(GimmicName == "St01_Living_L_Table")
		{
			if(st01_food_flg == false)
			{
				SerifuCnt = 8;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_food_flg = true;
			}
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(12);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//右側リビングの机のファミーチキン
		if(GimmicName == "St01_Living_R_Table")
		{
			if(st01_food_flg == false)
			{
				SerifuCnt = 8;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_food_flg = true;
			}
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(12);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//右側リビングの絵
		if(GimmicName == "St01_Living_R_Picture")
		{
			if(st01_pic_flg == false)
			{
				SerifuCnt = 13;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_pic_flg = true;
			}
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(17);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//左側リビングのハロウィンかぼちゃ
		if(GimmicName == "St01_Living_L_Pumpkin")
		{
			if(st01_jack_flg == false)
			{
				SerifuCnt = 18;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_jack_flg = true;
			}
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(21);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//右側リビングの引き出し（上から２番目）
		if(GimmicName == "St01_Living_R_Drawer")
		{
			if(st01_draw_flg == false)
			{
				SerifuCnt = 22;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_draw_flg = true;
			}
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(25);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//悪魔
		if(GimmicName == "St01_Devil")
		{
			//悪魔の最初
			if(st01_devil_flg == false)
			{
				SerifuCnt = 38;
				BM.TextUp("TextUp");
				SerifuChange();
				st01_devil_flg = true;
			}
			//悪魔の言葉の変更
			else if(mask_useflg == true || mask_upflg == true)
			{
				// 使用してるアイテムを非表示とする
				IM.UseItemViewDisable("st01_mask");
				
				mask_useflg = false;
				mask_upflg = false;
				CM.devil_name = "ぬいぐるみ?";
				St01_DevilMask.renderer.enabled = true;
				SerifuCnt = 69;
				BM.TextUp("TextUp");
				SerifuChange();
			}
			//悪魔の2回目以降の会話
			else
			{
				BM.TextUp("TextUp");
				StageTextProcessing(63);
				UpScreenCloseBtn.SetActive(true);
			}
		}
		
		//右側リビングの引き出し（アイテム取得）
		//ON/OFFの状態を監視し、ONになったらギミック設置
		if(GimmicName == "Living_R_Drawer")
		{
			// Item1 follows the drawer toggle only until it is taken; after item1_getflg is set
			// neither branch runs and it keeps its last state.
			if(BM.liv_r_drawer_tgl == true && item1_getflg == false)
			{
				Item1.renderer.enabled = true;
				Item1.collider.enabled = true;
			}
			else if(BM.liv_r_drawer_tgl == false && item1_getflg == false)
			{
				Item1.renderer.enabled = false;
				Item1.collider.enabled = false;
			}
		}
		
		//アイテム（フォーク）
		if(GimmicName == "Item1")
		{
			item1_getflg = true;
			BM.UpScreen("st01_mask");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 64;
			SerifuChange();
		}
	}
	
	
	// タップするための当たり判定のセリフ数
	public void TapBtnAction()
	{
		if(SerifuCnt == 66)
		{
			BM.BackBtnOnMouseDown("st01_mask");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 65;
			SerifuChange();
		}
		//表示名をファミーに変更
		if(SerifuCnt == 72)
		{
			CM.devil_name = "ファミー";
		}
	}
	
	// [X]ボタンを押した時のキャラ演出ON/OFF
	public void BackBtnAction()
	{
		CM.upscreen_mode = false;
		
		// 仕事場で表示される仮面
		if(SerifuCnt == 7)
		{
			CM.CharaMultiMode("off");
		}
		
		// 洞穴で表示される仮面
		if(SerifuCnt == 37)
		{
			CM.CharaMultiMode("off");
		}
		
		//64のセリフが終わって表示される「着け心地。。。」が終わったらON
		if(SerifuCnt == 62)
		{
			if(St01_Living_R_Drawer.activeSelf == true)
			{
				St01_Living_R_Drawer.collider.enabled = false;
				Living_R_Drawer.collider.enabled = true;
			}
		}
		//ステージクリア
		if(SerifuCnt == 78)
		{
			StartCoroutine(BM.StageClear());
		}
	}

	private void UpScreenSerifu(string Name)
	{		
		
	}
	
	// フェードイン・アウト
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
	{
		// aTime grows by half of deltaTime, so a fade lasts about twice sec; with sec 1 the alpha
		// falls from about 1 to 0 over roughly two seconds before cb runs.
		float aTime = 0;
		while(aTime < sec)
		{			
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}		
		if(cb != null) cb();		
		yield return 0;
	}

	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
	{
		float aTime = 0;
		while(aTime < sec)
		{			
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}	
		if(cb != null) cb();
		yield return 0;
	}
	public void MoveCountAction()
	{
		move_cnt += 1;
		
		if(move_cnt == 4)
		{
			SerifuCnt = 26;
			CM.CharaMultiMode("on");
			BM.TextUp("TextUp");
			SerifuChange();
		}
	}
}
