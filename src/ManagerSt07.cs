/*
 * Runs one stage's scripted scenes: it plays dialogue from StageText, reacts to taps on scene
 * objects and to selected items, and runs a six-tile order puzzle. GimmicAction routes each tap by
 * object name. A scene usually starts by setting SerifuCnt and calling SerifuChange. TapBtnAction
 * and BackBtnAction then check the advanced SerifuCnt to hand out items, reveal objects, set
 * progress flags or start the stage clear. UseItem and ItemUseFlgOff keep a pair of select flags
 * per item, and GimmicAction reads and clears them.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt07 : MonoBehaviour {

	public BtnManager BM;
	public ItemManager IM;
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	/// <summary>
	/// Index of the next dialogue entry. SerifuChange shows the entry at this index and then adds
	/// one, so the count checks elsewhere see one more than the index of the line on screen.
	/// </summary>
	private int SerifuCnt;

	//アイテム使用フラグ
	private bool hand_useflg;
	private bool hand_upflg;
	private bool sewing_useflg;
	private bool sewing_upflg;

	private bool mummy_useflg;
	private bool mummy_upflg;

	/// <summary>
	/// Set by BackBtnAction when the count reaches 32 and 36, which marks the first mummy and hand
	/// scenes as done.
	/// </summary>
	private bool st07_mummy_flg;
	private bool st07_hand_flg;

	public GameObject St07_MummyHand;
	public tk2dSprite[] Input_sprt;
	/// <summary>
	/// clear_cnt counts only the taps that came in the required order, while tap_cnt counts every
	/// tile tap; Input_Check compares the two after six taps.
	/// </summary>
	private int  clear_cnt;
	private int tap_cnt;
	public GameObject St07_Box;
	public GameObject InputBase;
	public tk2dSprite Box_Top;
	public GameObject Mummy_Hand;
	public GameObject St07_Mummy;
	public GameObject Up_Mummy;
	public GameObject[] St07_Corridor_Door;
	public GameObject[] Corridor_Door_Dummy;
	public tk2dSprite Corridor_R_Mummy;
	private bool speak_flg;

	void Start () {
		StartCoroutine("_Start");
	}
	
	IEnumerator _Start() {

		yield return new WaitForSeconds(1.0f);

		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");

		SerifuChange();
	}

	public void SerifuChange() {

		AudioController.Play("btn_tap");

		// There must be an entry after the current one; when that entry is "End", this is the last
		// line, so the tap button is swapped for the close button.
		if(StageText.Data[SerifuCnt+1].Charactor =="End"){
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}else{
		BtnTap.SetActive(true);
		StageTextProcessing(SerifuCnt);
		}
		SerifuCnt++;

	}

	void StageTextProcessing(int num) {

		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaFaceOn();
		CM.CharaSpotOn(StageText.Data[num].Charactor);

		TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
	}

	/// <summary>
	/// Each call moves one item through a cycle: neither flag set, then only up set, then both set,
	/// then both cleared again. The use-only state is never produced here, so it has no branch.
	/// GimmicAction treats either flag as the item being selected.
	/// </summary>
	void UseItem(string SpriteName) {


		if(SpriteName =="st07_mummy_hand"){//アイテム使用説明

			if(!hand_useflg && !hand_upflg){
				hand_upflg = true;
			}else if(!hand_useflg && hand_upflg){
				hand_useflg= true;
			}else if(hand_useflg && hand_upflg){
				hand_useflg= false;
				hand_upflg = false;
			}
		}
		
		if(SpriteName =="st07_sewing"){//アイテム使用説明
			
			if(!sewing_useflg && !sewing_upflg){
				sewing_upflg = true;
			}else if(!sewing_useflg && sewing_upflg){
				sewing_useflg= true;
			}else if(sewing_useflg && sewing_upflg){
				sewing_useflg= false;
				sewing_upflg = false;
			}
		}

		if(SpriteName =="st00_mummy"){//アイテム使用説明

			if(!mummy_useflg && !mummy_upflg){
				mummy_upflg = true;
			}else if(!mummy_useflg && mummy_upflg){
				mummy_useflg= true;
			}else if(mummy_useflg && mummy_upflg){
				mummy_useflg= false;
				mummy_upflg = false;
			}
		}
	}

	public void ItemUseFlgOff(string SpriteName){

		if(SpriteName =="st07_mummy_hand"){//アイテム使用説明
				hand_useflg= false;
				hand_upflg = false;
		}
		
		if(SpriteName =="st07_sewing"){//アイテム使用説明
				sewing_useflg= false;
				sewing_upflg = false;
		}
		
		if(SpriteName =="st00_mummy"){//アイテム使用説明
				mummy_useflg= false;
				mummy_upflg = false;
		}
	}

	void GimmicAction(string GimmicName) {
		if(GimmicName == "St07_Mummy") {
			if(!st07_mummy_flg){
				speak_flg = true;
				UpScreenCloseBtn.SetActive(false);
				// Jumps to dialogue block 16. Since SerifuChange advances the count, BackBtnAction
				// sees 32 at the block's end and sets st07_mummy_flg.
				SerifuCnt = 16;
				SerifuChange();
			}else if(Mummy_Hand.activeSelf) {
				CM.upscreen_mode = true;
				StageTextProcessing(51);//会話テキスト
			}else if(st07_mummy_flg){
				CM.upscreen_mode = true;
				StageTextProcessing(33);//会話テキスト
			}
		}
		if(GimmicName == "St07_MummyHand") {
			if(!st07_hand_flg){
				BM.UpScreen("TextUp");
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 34;
				SerifuChange();
			}else if(st07_hand_flg && speak_flg){
				IM.ItemGet(1);
				St07_MummyHand.SetActive(false);
				BM.UpScreen("st07_mummy_hand");
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 37;
				SerifuChange();
			}
		}
		if(GimmicName == "St07_Box") {
			if(!speak_flg){
				BM.BackBtnOnMouseDown("St07_Box");
				BM.UpScreen("TextUp");
				StageTextProcessing(64);//会話テキスト
			}else{
				CM.upscreen_mode = true;
				StageTextProcessing(41);//会話テキスト
			}
		}

		if(GimmicName.Contains("Input_")) {
			int num;
			// For example, "Input_3" parses to 3 and becomes tile index 2.
			int.TryParse(GimmicName.Replace("Input_",string.Empty),out num);
			tap_cnt ++;
			Input_Change(num-1);
			if(tap_cnt == 6){
				Input_Check();
			}
		}

		if(GimmicName == "Up_Mummy") {
			// Both item checks run on the same tap, so if the hand and the sewing item were both
			// selected, the hand is attached first and the sewing branch then sees Mummy_Hand as
			// active.
			if(hand_useflg|| hand_upflg){
				IM.UseItemViewDisable("st07_mummy_hand");
				hand_useflg = false;
				hand_upflg =false;
				Mummy_Hand.SetActive(true);
				CM.upscreen_mode = true;
				StageTextProcessing(51);//会話テキスト
			}

			if(sewing_useflg || sewing_upflg) {

				if(Mummy_Hand.activeSelf){
					IM.UseItemViewDisable("st07_sewing");
					sewing_useflg = false;
					sewing_upflg =false;
					CM.upscreen_mode = false;
					UpScreenCloseBtn.SetActive(false);
					SerifuCnt = 52;
					SerifuChange();
				}else{
					CM.upscreen_mode = true;
					StageTextProcessing(56);//会話テキスト			
				}
			}
		}

		if(GimmicName == "St07_Corridor_R_Door_02") {
			if(mummy_useflg || mummy_upflg){
				// While BM.system_mode is set, nothing happens and the item flags stay as they
				// were.
				if(!BM.system_mode){
				IM.UseItemViewDisable("st00_mummy");
				mummy_useflg = false;
				mummy_upflg =false;
				Corridor_R_Mummy.renderer.enabled = true;
				BM.UpScreen("TextUp");
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 58;
				SerifuChange();
				}
			}else{
				if(!BM.system_mode){
					BM.UpScreen("TextUp");
					StageTextProcessing(62);//会話テキスト
				}
			}			
		}
		if(GimmicName == "St07_Corridor_L_Door_02") {
			BM.UpScreen("TextUp");
			StageTextProcessing(63);//会話テキスト
		}
	}

	/// <summary>
	/// Runs extra effects at fixed dialogue counts: at 45 it reveals the box top, at 50 it gives
	/// item 2, and at 55 it gives item 3 and unlocks the corridor doors.
	/// </summary>
	public void TapBtnAction() {

		if(SerifuCnt == 45) {
			InputBase.SetActive(false);
			Box_Top.renderer.enabled = true;
		}
		if(SerifuCnt == 50) {
			IM.ItemGet(2);
			St07_Box.SetActive(false);
		}
		if(SerifuCnt == 55) {
			IM.ItemGet(3);
			St07_Mummy.SetActive(false);
			// The two door arrays are walked with the same index, so Corridor_Door_Dummy needs at
			// least as many entries as St07_Corridor_Door.
			for(int i=0;i<St07_Corridor_Door.Length;i++){
				St07_Corridor_Door[i].collider.enabled = true;
				Corridor_Door_Dummy[i].collider.enabled = false;
			}
		}
	}

	public void BackBtnAction() {
		CM.upscreen_mode = false;
		if(SerifuCnt == 15) {
			CM.CharaMultiMode("off");
		}
		if(SerifuCnt == 32) {
			st07_mummy_flg = true;
		}
		if(SerifuCnt == 36) {
			st07_hand_flg = true;
		}
		// The count reaches 61 after the corridor scene that starts at 58, so closing that scene
		// ends the stage.
		if(SerifuCnt == 61) {
			StartCoroutine(BM.StageClear());
		}
	}

	void UpScreenSerifu(string Name) {
	}
	public IEnumerator GoAlpha0(tk2dSprite sprite,float sec, System.Action cb)
	{
		float aTime=0f;
		
		while(aTime<sec) {
			// Elapsed time grows by half the frame time, so a fade takes twice sec in real
			// seconds; the callback runs once after the loop.
			aTime+=Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,sec-aTime);
			yield return 0;
		}
		if(cb!=null)	cb();
		yield return 0;
	}

	public IEnumerator GoAlpha255(tk2dSprite sprite,float sec, System.Action cb)
	{
		float aTime=0f;
		
		while(aTime<sec) {
			aTime+=Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,aTime/sec);
			yield return 0;
		}
		if(cb!=null)	cb();
		yield return 0;
	}

	void Input_Change(int num){
		Input_sprt[num].renderer.enabled = true;
		Input_sprt[num].collider.enabled = false;
		// The required order is tile indices 3, 4, 1, 2, 5, 8. A tap out of order just fails to
		// advance, and each tapped tile loses its collider so it can't be tapped again.
		if(clear_cnt == 0 && num ==3){
			clear_cnt++;
		}else if(clear_cnt == 1 && num ==4){
			clear_cnt++;
		}else if(clear_cnt == 2 && num ==1){
			clear_cnt++;
		}else if(clear_cnt == 3 && num ==2){
			clear_cnt++;
		}else if(clear_cnt == 4 && num ==5){
			clear_cnt++;
		}else if(clear_cnt == 5 && num ==8){
			clear_cnt++;
		}
	}

	void Input_Check(){
		if(clear_cnt == 6){
			for(int i=0;i<Input_sprt.Length;i++){
				Input_sprt[i].renderer.enabled = true;
				Input_sprt[i].collider.enabled = false;
			}
			Up_Mummy.collider.enabled = true;
			UpScreenCloseBtn.SetActive(false);
			CM.upscreen_mode = false;
			SerifuCnt = 43;
			SerifuChange();
		}else{
			for(int i=0;i<Input_sprt.Length;i++){
				Input_sprt[i].renderer.enabled = false;
				Input_sprt[i].collider.enabled = true;
			}
			clear_cnt = 0;
			tap_cnt = 0;
			StageTextProcessing(42);//会話テキスト
		}
	}
}
