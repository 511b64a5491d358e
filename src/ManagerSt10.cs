/*
 * Runs one stage's dialogue and puzzles. It steps through StageText entries, showing each through
 * CM and TextLabel, and reacts to taps, back presses and named gimmicks by jumping the line
 * counter SerifuCnt to fixed entries. Item selection is tracked per item by pairs of flags, which
 * GimmicAction reads to decide whether a tapped object combines with the chosen item. A five-dial
 * letter lock, a sand animation driven by the accelerometer, and a set of alpha-fade coroutines
 * drive the scene's effects. bad_flg, happy_flg and true_flg are set along the way and decide
 * which ending text, music and scene follow.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Most methods end by setting SerifuCnt and calling SerifuChange, so the numbers used throughout
/// are indices into StageText.Data.
/// </summary>
public class ManagerSt10 : MonoBehaviour {//BL48 影ぬぎの洞穴
	
	public BtnManager BM;//BtnManagerを使えるようにする
	public ItemManager IM;//ItemManagerを使えるようにする
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	/// <summary>
	/// Index of the next StageText entry to show. SerifuChange shows entry SerifuCnt and then adds
	/// one, so after a call the counter is one past the line on screen.
	/// </summary>
	int SerifuCnt = 0;
	
	public GameObject St10_Marron;
	public GameObject St10_Herb;
	public GameObject St10_Tail;
	
	/// <summary>
	/// Each item has a use/up flag pair. UseItem cycles the pair through three states: both false,
	/// then up only, then both true, then back to both false.
	/// </summary>
	bool cane_useflg;
	bool cane_upflg;
	bool stick_useflg;
	bool stick_upflg;
	bool red_useflg;
	bool red_upflg;
	bool yellow_useflg;
	bool yellow_upflg;
	bool hint_flg;
	
	bool clock_up;
	/// <summary>
	/// This is 0 while the sand rests on frame 0 and 1 once it has run to frame 4. Update starts
	/// only the opposite animation, so a tilt held past the threshold starts one run, not one per
	/// frame.
	/// </summary>
	int katamuki_mode;
	float katamuki_y;
	
	public tk2dSprite[] Input_sprt;
	/// <summary>
	/// Holds one value from 0 to 9 per letter dial; Input_Change advances a value and Input_Check
	/// compares all five.
	/// </summary>
	int[] input_cnt = new int[5];
	public tk2dSprite Btn_OK;
	public tk2dSprite St10_Box;
	public tk2dSprite St10_Star;
	public tk2dSprite Box_Top_Open;
	public tk2dSprite Box_Top_Close;
	
	public tk2dSprite[] St10_Sand;
	public GameObject Cane_Dummy;
	public Animation St10_Quake;
	public tk2dSprite Stick_Star;
	public tk2dSpriteAnimator St10_Magic_01;
	public tk2dSpriteAnimator St10_Magic_02;
	public tk2dSprite St10_Bottle;
	public UISprite FadeBg2;
	public GameObject TopToolbarAnchor;
	public GameObject BottomToolbarAnchor;
	
	public tk2dSprite BlackOut;
	public UI2DSprite Heeko_Base;
	
	public tk2dSprite Corridor_M_Artwork;
	
	/// <summary>
	/// bad_flg and happy_flg come from which star goes on the stick, and true_flg from Up_Yes.
	/// detour_flg limits the detour in TapBtnAction to one run.
	/// </summary>
	bool bad_flg;
	bool happy_flg;
	bool true_flg;
	bool detour_flg;
	
	void Start () {//1回起動するイベント
		StartCoroutine("_Start");
	}
	
	void Update () {
		// Tilt is read only after the St10_Clock gimmick sets clock_up and until BackBtnAction
		// clears it. The y reading must pass 0.9 one way or -0.9 the other, with katamuki_mode
		// matching, so forward and reverse runs alternate.
		if(clock_up){
			katamuki_y = Input.acceleration.y;
			if(katamuki_y > 0.9f && katamuki_mode == 0){
				StartCoroutine("KatamukiAction");
				katamuki_mode = 1;
			}
			if(katamuki_y < -0.9f && katamuki_mode == 1){
				StartCoroutine("KatamukiRevers");
				katamuki_mode = 0;
			}
		}
	}
	
	IEnumerator _Start () {
		yield return new WaitForSeconds(1f);
		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");
		CM.witch_name = "へー子";
		SerifuChange();
	}
	
	public void SerifuChange(){
		AudioController.Play("btn_tap");
		// Looks ahead one entry: if the next entry's Charactor is "End", the current line ends its
		// block, so the tap button is hidden and the close button shown. Example: with SerifuCnt
		// 22 it shows entry 22, checks entry 23, and leaves SerifuCnt at 23.
		if(StageText.Data[SerifuCnt + 1].Charactor == "End"){
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}else{
			BtnTap.SetActive(true);
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt ++;
	}
	
	void StageTextProcessing(int num){
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaFaceOn();
		CM.CharaSpotOn(StageText.Data[num].Charactor);
		// Turns each literal "¥n" in the stored text into a real line break.
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}
	
	void UseItem(string SpriteName){//ItemManagerから持ってきた画像名を光らせる
		// Worked cycle for the cane: the first call sets cane_upflg, the second also sets
		// cane_useflg, and the third clears both. The other three items follow the same pattern
		// with their own pair.
		if(SpriteName == "st10_cane"){
			if(cane_useflg == false && cane_upflg == false){
				cane_upflg = true;
			}else if(cane_useflg == false && cane_upflg == true){
				cane_useflg = true;
			}else if(cane_useflg == true && cane_upflg == true){
				cane_useflg = false;
				cane_upflg = false;
			}
		}
		if(SpriteName == "st10_stick"){
			if(stick_useflg == false && stick_upflg == false){
				stick_upflg = true;
			}else if(stick_useflg == false && stick_upflg == true){
				stick_useflg = true;
			}else if(stick_useflg == true && stick_upflg == true){
				stick_useflg = false;
				stick_upflg = false;
			}
		}
		if(SpriteName == "st10_star_red"){
			if(red_useflg == false && red_upflg == false){
				red_upflg = true;
			}else if(red_useflg == false && red_upflg == true){
				red_useflg = true;
			}else if(red_useflg == true && red_upflg == true){
				red_useflg = false;
				red_upflg = false;
			}
		}
		if(SpriteName == "st10_star_yellow"){
			if(yellow_useflg == false && yellow_upflg == false){
				yellow_upflg = true;
			}else if(yellow_useflg == false && yellow_upflg == true){
				yellow_useflg = true;
			}else if(yellow_useflg == true && yellow_upflg == true){
				yellow_useflg = false;
				yellow_upflg = false;
			}
		}
	}
	
	public void ItemUseFlgOff(string SpriteName){//BtnManager
		// Clears both flags for the named item at once, whatever state UseItem left them in; an
		// unknown name changes nothing.
		if(SpriteName == "st10_cane"){
			cane_useflg = false;
			cane_upflg = false;
		}
		if(SpriteName == "st10_stick"){
			stick_useflg = false;
			stick_upflg = false;
		}
		if(SpriteName == "st10_star_red"){
			red_useflg = false;
			red_upflg = false;
		}
		if(SpriteName == "st10_star_yellow"){
			yellow_useflg = false;
			yellow_upflg = false;
		}
	}
	
	/// <summary>
	/// Each branch either shows one entry with StageTextProcessing, which leaves SerifuCnt
	/// unchanged, or sets SerifuCnt and calls SerifuChange to resume the dialogue from that entry.
	/// </summary>
	void GimmicAction(string GimmicName){//BtnManagerからギミック名を持ってくる
		if(GimmicName == "St10_Hint_01"){
			CM.upscreen_mode = true;
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 13;
			SerifuChange();
		}
		if(GimmicName == "St10_Hint_02"){
			CM.upscreen_mode = true;
			StageTextProcessing(16);
		}
		if(GimmicName == "St10_Pot"){
			CM.upscreen_mode = true;
			StageTextProcessing(17);
		}
		if(GimmicName == "Item1"){
			BM.UpScreen("st10_cane");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 18;
			SerifuChange();
		}
		if(GimmicName == "Up_Pot"){
			// Either flag counts, so a cane that has only been raised, not confirmed, is enough
			// here.
			if(cane_useflg == true || cane_upflg == true){
				IM.UseItemViewDisable("st10_cane");//ItemManager
				cane_useflg = false;
				cane_upflg = false;
				UpScreenCloseBtn.SetActive(false);
				CM.upscreen_mode = false;
				SerifuCnt = 22;
				SerifuChange();
				Cane_Dummy.SetActive(true);
			}
		}
		if(GimmicName == "Up_Stick"){
			// Red is tested before yellow, so if both stars are selected the red branch wins and
			// sets bad_flg. With neither star selected, the else branch opens the Up_Stick view,
			// shows entry 25 and sets hint_flg so BackBtnAction can restore the stick view.
			if(red_useflg == true || red_upflg == true){//ちごうほうの
				IM.UseItemViewDisable("st10_stick");//ItemManager
				IM.UseItemViewDisable("st10_star_red");
				stick_useflg = false;
				stick_upflg = false;
				red_useflg = false;
				red_upflg = false;
				bad_flg = true;
				Stick_Star.renderer.enabled = true;
				Stick_Star.SetSprite("st10_star_red");
				UpScreenCloseBtn.SetActive(false);
				CM.upscreen_mode = false;
				SerifuCnt = 30;
				SerifuChange();
			}else if(yellow_useflg == true || yellow_upflg == true){
				IM.UseItemViewDisable("st10_stick");//ItemManager
				IM.UseItemViewDisable("st10_star_yellow");
				stick_useflg = false;
				stick_upflg = false;
				yellow_useflg = false;
				yellow_upflg = false;
				happy_flg = true;
				Stick_Star.renderer.enabled = true;
				UpScreenCloseBtn.SetActive(false);
				CM.upscreen_mode = false;
				SerifuCnt = 30;
				SerifuChange();
			}else{
				BM.BackBtnOnMouseDown("st10_stick");
				BM.UpScreen("Up_Stick");
				hint_flg = true;
				CM.upscreen_mode = true;
				StageTextProcessing(25);
			}
		}
		// This is the same combination from the star's side: with the stick selected, both items
		// are used up and the star appears on Stick_Star. The view then returns to the stick
		// before resuming at entry 30.
		if(GimmicName == "Up_Star_Yellow"){
			if(stick_useflg == true || stick_upflg == true){
				IM.UseItemViewDisable("st10_stick");//ItemManager
				IM.UseItemViewDisable("st10_star_yellow");
				stick_useflg = false;
				stick_upflg = false;
				yellow_useflg = false;
				yellow_upflg = false;	
				happy_flg = true;
				Stick_Star.renderer.enabled = true;
				Stick_Star.SetSprite("st10_star_yellow");
				BM.BackBtnOnMouseDown("st10_star_yellow");
				BM.UpScreen("st10_stick");
				UpScreenCloseBtn.SetActive(false);
				CM.upscreen_mode = false;
				SerifuCnt = 30;
				SerifuChange();
			}
		}
		if(GimmicName == "Up_Star_Red"){
			if(stick_useflg == true || stick_upflg == true){
				IM.UseItemViewDisable("st10_stick");//ItemManager
				IM.UseItemViewDisable("st10_star_red");
				stick_useflg = false;
				stick_upflg = false;
				red_useflg = false;
				red_upflg = false;	
				bad_flg = true;
				Stick_Star.renderer.enabled = true;
				Stick_Star.SetSprite("st10_star_red");
				BM.BackBtnOnMouseDown("st10_star_red");
				BM.UpScreen("st10_stick");
				UpScreenCloseBtn.SetActive(false);
				CM.upscreen_mode = false;
				SerifuCnt = 30;
				SerifuChange();
			}
		}
		if(GimmicName == "St10_Clock"){
			clock_up = true;
			CM.upscreen_mode = true;
			StageTextProcessing(26);
		}
		if(GimmicName.Contains("Input_")){
			int num;
			// Takes the digits after "Input_" as a one-based dial number; "Input_3" gives 3 and
			// dial index 2.
			int.TryParse(GimmicName.Replace("Input_", string.Empty), out num);
			Input_Change(num - 1);
		}
		if(GimmicName == "Btn_OK"){
			Input_Check();
		}
		if(GimmicName == "St10_Bottle"){
			MyExtention.SetActive(St10_Bottle, false);
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			BM.Bad_flg = true;
			SerifuCnt = 40;
			SerifuChange();
		}
		if(GimmicName == "Up_Yes"){
			AudioController.Play("st10_magic");
			true_flg = true;
			// The artwork's collider is turned off before the fade, so it takes no further taps.
			// GoAlpha000 also brings back both toolbars at its end.
			Corridor_M_Artwork.collider.enabled = false;
			BM.BackBtnOnMouseDown("TrueFlgScreen");
			StartCoroutine(GoAlpha000(Corridor_M_Artwork, 1f));
		}else if(GimmicName == "Up_No"){
			BM.BackBtnOnMouseDown("TrueFlgScreen");
			TopToolbarAnchor.SetActive(true);
			BottomToolbarAnchor.SetActive(true);
		}
	}
	
	public void TapBtnAction(){
		// Each block matches the current SerifuCnt, which is one past the line on screen, and runs
		// the staging tied to that point of the script.
		if(SerifuCnt == 5){
			St10_Marron.SetActive(true);
			St10_Herb.SetActive(true);
			St10_Tail.SetActive(true);
		}
		
		if(SerifuCnt == 24){
			// Gives item 2, switches the view to the stick and rewinds to entry 23; after
			// SerifuChange the counter is back at 24.
			IM.ItemGet(2);
			BM.BackBtnOnMouseDown("St10_Pot");
			BM.UpScreen("st10_stick");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			SerifuCnt = 23;
			SerifuChange();
			Cane_Dummy.SetActive(false);
		}
		
		if(SerifuCnt == 39){
			// Dims the text to 120/255 alpha, about 0.47. BackBtnAction restores full alpha at the
			// same count.
			TextLabel.color = new Color(1f,1f,1f,0.47058824f);
		}
		
		if(SerifuCnt == 56){
			BM.BackBtnOnMouseDown("TextUp");
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			BtnTap.SetActive(false);
			AudioController.Play("door_a");
			St10_Quake.Play("St10_Quake_Bg9");//Bg連れて一旦移動
			// Serifu56 runs one second after the quake animation starts and resumes at entry 55.
			Invoke("Serifu56", 1f);
		}
		
		if(SerifuCnt == 60){
			BtnTap.SetActive(false);
			// The portrait fade takes about two seconds, because GoAlpha00 advances at half speed,
			// which matches the two-second Invoke of Serifu60.
			StartCoroutine(GoAlpha00(Heeko_Base, 1f));
			Invoke("Serifu60", 2f);
		}
		
		if(SerifuCnt == 85){
			CM.upscreen_mode = true;
		}
		
		if(SerifuCnt == 86){
			BlackOut.renderer.enabled = true;
		}
		
		if(SerifuCnt == 91){
			BtnTap.SetActive(false);
			BM.BackBtnOnMouseDown("TextUp");
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			StartCoroutine("HappyFade");
		}
		
		if(SerifuCnt == 112){
			BM.BackBtnOnMouseDown("TextUp");
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			BtnTap.SetActive(false);
			StartCoroutine(GoAlpha000(BlackOut, 1f));
			// Serifu111 is invoked after two seconds and resumes at entry 111.
			Invoke("Serifu111", 2f);
		}
		
		// One time detour: line 130 is shown once and the counter is pulled back to 67, so the
		// next tap shows line 67 again; detour_flg stops it from looping.
		if(SerifuCnt == 68 && detour_flg == false){
			StageTextProcessing(130);
			SerifuCnt = 67;
			detour_flg = true;
		}
	}
	
	public void BackBtnAction(){
		CM.upscreen_mode = false;
		// At 12, the multi-character mode that _Start switched on is turned off.
		if(SerifuCnt == 12){
			CM.CharaMultiMode("off");
		}
		// Leaving the hint shown by Up_Stick switches the view back to the stick item and shows
		// entry 129.
		if(hint_flg == true){
			BM.BackBtnOnMouseDown("Up_Stick");
			BM.UpScreen("st10_stick");
			StageTextProcessing(129);
			hint_flg = false;
		}
		// Closing the view stops the tilt checks in Update.
		if(clock_up == true){
			clock_up = false;
		}
		
		// The StageWarp coroutine waits one second, then resumes at entry 33.
		if(SerifuCnt == 32){
			BM.StageWarp("Bg09");
			StartCoroutine("StageWarp");
		}
		
		if(SerifuCnt == 39){
			TextLabel.color = new Color(1f,1f,1f,1f);
			StartCoroutine("StartMagic");
		}
		
		if(SerifuCnt == 47){
			StartCoroutine("EndingFade");
		}
		
		if(SerifuCnt == 86){
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			StartCoroutine("Serifu86");
		}
		
		if(SerifuCnt == 100){
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			StartCoroutine("GoHappyEnd");
		}
		
		if(SerifuCnt == 128){
			NGUIExtention.SetActive(BM.UiBtn[2], false);
			StartCoroutine("GoTrueEnd");
		}
	}
	
	void UpScreenSerifu(string Name){//UIデバッグ用
	}
	
	/// <summary>
	/// Shared fade pattern: aTime grows by half of each frame's delta, so a fade of sec takes about
	/// 2 × sec seconds. Here alpha is sec - aTime, which for sec = 1 runs from 1 down to 0 over
	/// about two seconds.
	/// </summary>
	public IEnumerator GoAlpha0(UISprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime /2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		yield return 0;
	}
	
	public IEnumerator GoAlpha255(UISprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime /2;
			// Alpha is aTime / sec, so it rises toward 1 for any sec; with sec = 0.3 this takes
			// about 0.6 seconds.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		yield return 0;
	}
	
	public IEnumerator GoColor0(UISprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime /2;
			// Lowers the colour channels from sec toward 0 while keeping alpha, so with sec = 1
			// the sprite goes from white to black.
			sprite.color = new Color(sec - aTime, sec - aTime, sec - aTime, sprite.color.a);
			yield return 0;
		}
		yield return 0;
	}
	
	/// <summary>
	/// Same fade as GoAlpha0 but for a tk2dSprite, and it turns both toolbars back on when done.
	/// </summary>
	public IEnumerator GoAlpha000(tk2dSprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime /2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		TopToolbarAnchor.SetActive(true);
		BottomToolbarAnchor.SetActive(true);
		yield return 0;
	}
	
	public IEnumerator GoAlpha00(UI2DSprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime /2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		yield return 0;
	}
	
	IEnumerator KatamukiAction(){
		// Steps the sand through St10_Sand frames 0 to 4, one every half second, with one frame
		// visible at a time, so St10_Sand needs at least five entries. KatamukiRevers runs the
		// same frames from 4 back to 0.
		St10_Sand[0].renderer.enabled = false;
		St10_Sand[1].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[1].renderer.enabled = false;
		St10_Sand[2].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[2].renderer.enabled = false;
		St10_Sand[3].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[3].renderer.enabled = false;
		St10_Sand[4].renderer.enabled = true;
		StopCoroutine("KatamukiAction");
	}
	
	IEnumerator KatamukiRevers(){
		St10_Sand[4].renderer.enabled = false;
		St10_Sand[3].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[3].renderer.enabled = false;
		St10_Sand[2].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[2].renderer.enabled = false;
		St10_Sand[1].renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		St10_Sand[1].renderer.enabled = false;
		St10_Sand[0].renderer.enabled = true;
		StopCoroutine("KatamukiRevers");
	}
	
	void Input_Change(int num){
		// Values wrap from 9 back to 0, and each value picks one of ten letter sprites. Example: a
		// dial at 9 goes to 0 and shows tenkey_alpha_a.
		if(input_cnt[num] == 9){
			input_cnt[num] = 0;
		}else{
			input_cnt[num] += 1;
		}
		switch(input_cnt[num]){
		case 0 :
			Input_sprt[num].SetSprite("tenkey_alpha_a");
			break;
		case 1:
			Input_sprt[num].SetSprite("tenkey_alpha_b");
			break;
		case 2:
			Input_sprt[num].SetSprite("tenkey_alpha_d");
			break;
		case 3:
			Input_sprt[num].SetSprite("tenkey_alpha_e");
			break;
		case 4:
			Input_sprt[num].SetSprite("tenkey_alpha_h");
			break;
		case 5:
			Input_sprt[num].SetSprite("tenkey_alpha_i");
			break;
		case 6:
			Input_sprt[num].SetSprite("tenkey_alpha_l");
			break;
		case 7:
			Input_sprt[num].SetSprite("tenkey_alpha_o");
			break;
		case 8:
			Input_sprt[num].SetSprite("tenkey_alpha_t");
			break;
		case 9:
			Input_sprt[num].SetSprite("tenkey_alpha_v");
			break;
		}
	}
	
	void Input_Check(){
		// Two combinations open the box. The first gives item 3, sets the star to the red sprite
		// and disables every dial's collider. The second gives item 4, leaves the star's sprite as
		// it stands and keeps the dials tappable. Both resume at entry 27. Any other setting shows
		// entry 48 and keeps the view open.
		if(input_cnt[0] == 1 && input_cnt[1] == 6 && input_cnt[2] == 7 && input_cnt[3] == 7 && input_cnt[4] == 2){
			for(int i = 0; i < Input_sprt.Length; i ++){
				Input_sprt[i].collider.enabled = false;
			}
			Btn_OK.collider.enabled = false;
			St10_Box.collider.enabled = false;
			CM.upscreen_mode = false;
			UpScreenCloseBtn.SetActive(false);
			St10_Star.gameObject.SetActive(true);
			St10_Star.SetSprite("st10_star_red");
			Box_Top_Open.renderer.enabled = true;
			Box_Top_Close.renderer.enabled = false;
			IM.ItemGet(3);
			CM.upscreen_mode = false;
			SerifuCnt = 27;
			SerifuChange();
		}else if(input_cnt[0] == 0 && input_cnt[1] == 6 && input_cnt[2] == 5 && input_cnt[3] == 9 && input_cnt[4] == 3){
			Btn_OK.collider.enabled = false;
			St10_Box.collider.enabled = false;
			CM.upscreen_mode = false;
			UpScreenCloseBtn.SetActive(false);
			St10_Star.gameObject.SetActive(true);
			Box_Top_Open.renderer.enabled = true;
			Box_Top_Close.renderer.enabled = false;
			IM.ItemGet(4);
			CM.upscreen_mode = false;
			SerifuCnt = 27;
			SerifuChange();
		}else{
			//ぜんぜん合わにゃい
			CM.upscreen_mode = true;
			StageTextProcessing(48);
		}
	}
	
	IEnumerator StageWarp(){
		NGUIExtention.SetActive(BM.UiBtn[2], false);
		yield return new WaitForSeconds(1f);
		SerifuCnt = 33;
		SerifuChange();
	}
	
	IEnumerator StartMagic(){
		// Plays both magic animations, then after 1.2 seconds replaces the three ingredients with
		// the bottle and makes it tappable. UiBtn[2] and the top toolbar are hidden only during
		// that wait.
		AudioController.Play("st10_magic");
		St10_Magic_01.Play();
		St10_Magic_02.Play();
		NGUIExtention.SetActive(BM.UiBtn[2], false);
		TopToolbarAnchor.SetActive(false);
		yield return new WaitForSeconds(1.2f);
		St10_Marron.SetActive(false);
		St10_Herb.SetActive(false);
		St10_Tail.SetActive(false);
		St10_Bottle.renderer.enabled = true;
		St10_Bottle.collider.enabled = true;
		NGUIExtention.SetActive(BM.UiBtn[2], true);
		TopToolbarAnchor.SetActive(true);
		StopCoroutine("StartMagic");
	}
	
	/// <summary>
	/// Blocks input with FadeBg2's collider, fades it in, darkens it, waits, then fades it out and
	/// lets input through before choosing the ending text; each step waits for the one before.
	/// </summary>
	IEnumerator EndingFade(){
		FadeBg2.collider2D.enabled = true;
		NGUIExtention.SetActive(BM.UiBtn[2], false);
		yield return StartCoroutine(GoAlpha255(FadeBg2, 1f));
		yield return StartCoroutine(GoColor0(FadeBg2, 1f));
		yield return new WaitForSeconds(2f);
		TopToolbarAnchor.SetActive(false);
		yield return StartCoroutine(GoAlpha0(FadeBg2, 1f));
		FadeBg2.collider2D.enabled = false;
		EndingAction();
		StopCoroutine("EndingFade");
	}
	
	void EndingAction(){
		// bad_flg is checked first, so it wins if both are set; with neither set, no ending text
		// starts.
		if(bad_flg == true){
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			AudioController.PlayMusic("bad_bgm");
			SerifuCnt = 50;
			SerifuChange();
		}else if(happy_flg == true){
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			SerifuCnt = 88;
			SerifuChange();
		}
	}
	
	/// <summary>
	/// Called through Invoke from TapBtnAction at count 56; it shows entry 55 and leaves the
	/// counter at 56.
	/// </summary>
	void Serifu56(){
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		CM.upscreen_mode = false;
		SerifuCnt = 55;
		SerifuChange();
	}
	
	void Serifu60(){
		BtnTap.SetActive(true);
		SerifuCnt = 60;
		// The name is set before SerifuChange, so it is in place when entry 60 is shown.
		CM.witch_name = "魔女";
		SerifuChange();
	}
	
	void Serifu111(){
		BM.UpScreen("TextUp");
		UpScreenCloseBtn.SetActive(false);
		TopToolbarAnchor.SetActive(false);
		SerifuCnt = 111;
		SerifuChange();
	}
	
	IEnumerator Serifu86(){
		// Waits two seconds, then runs BM.GameOver as a coroutine on this object.
		yield return new WaitForSeconds(2f);
		StartCoroutine(BM.GameOver());
		StopCoroutine("Serifu86");
	}
	
	IEnumerator HappyFade(){
		// Blocks input, flashes FadeBg2 in twice at about 0.6 seconds each, and resets it to
		// transparent black. It then waits, fades it back in, turns on BlackOut and lets input
		// through. true_flg picks the branch: main music and entry 91, or true music and entry
		// 104.
		FadeBg2.collider2D.enabled = true;
		yield return StartCoroutine(GoAlpha255(FadeBg2, 0.3f));
		yield return StartCoroutine(GoAlpha255(FadeBg2, 0.3f));
		FadeBg2.color = new Color(0f, 0f, 0f, 0f);
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(GoAlpha255(FadeBg2, 1f));
		yield return new WaitForSeconds(1f);
		BlackOut.renderer.enabled = true;
		FadeBg2.collider2D.enabled = false;
		FadeBg2.color = new Color(0f, 0f, 0f, 0f);
		if(true_flg == false){
			AudioController.PlayMusic("main_bgm");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			SerifuCnt = 91;
			SerifuChange();
		}else{
			AudioController.PlayMusic("true_bgm");
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			SerifuCnt = 104;
			SerifuChange();
		}
		StopCoroutine("HappyFade");
	}
	
	/// <summary>
	/// Blocks input and fades in over about three seconds before loading the HappyEnd scene;
	/// GoTrueEnd does the same for TrueEnd.
	/// </summary>
	IEnumerator GoHappyEnd(){
		FadeBg2.collider2D.enabled = true;
		yield return StartCoroutine(GoAlpha255(FadeBg2, 1.5f));
		Application.LoadLevel("HappyEnd");
	}
	
	IEnumerator GoTrueEnd(){
		FadeBg2.collider2D.enabled = true;
		yield return StartCoroutine(GoAlpha255(FadeBg2, 1.5f));
		Application.LoadLevel("TrueEnd");		
	}
}
