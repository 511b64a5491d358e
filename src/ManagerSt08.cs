/*
 * Drives another stage's scripted scenes: it plays dialogue from StageText and reacts to taps on a
 * card, a character, a pin and a mortar. GimmicAction routes taps by object name and starts
 * dialogue by setting SerifuCnt and calling SerifuChange. TapBtnAction and BackBtnAction act on
 * the advanced count to give items, open a text-input panel or clear the stage. The input panel
 * sends text to OnChange, and InputCheck compares it with the accepted answers. The herb-grinding
 * step needs the herb in the mortar, then the pestle, then ten taps on the mortar.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt08 : MonoBehaviour {

	public BtnManager BM;
	public ItemManager IM;
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	private int SerifuCnt;

	public tk2dSprite Up_Trump;
	private bool trump_reverse;
	private bool trump_flg;
	public UILabel InputText;
	public GameObject St08_Input;
	public GameObject PumpkinMan;
	public GameObject St08_PumpkinMan;
	public string WordsInputText;
	public tk2dSprite Pin_Parts;
	public tk2dSprite Room_Kitchin_Pin;
	public tk2dSprite St08_Mortar;

	//アイテム使用フラグ
	private bool herb_useflg;
	private bool herb_upflg;
	private bool pestle_useflg;
	private bool pestle_upflg;
	private bool mortar_useflg;
	private bool mortar_upflg;
	public tk2dSprite Item_Mortar;
	public tk2dSprite Herb_In;
	public tk2dSprite Herb_Mill;
	public tk2dSprite Up_Mortar;
	public Animation st08_anim;
	private bool herb_flg;
	private bool pestle_flg;
	private int tap_cnt;
	private bool pumpkin_flg;

	void Start () {
		StartCoroutine("_Start");
	}
	
	IEnumerator _Start() {

		yield return new WaitForSeconds(1.0f);
		// The character's display name is set here, and a correct answer in InputCheck replaces
		// it.
		CM.pumpkinman_name = "パンプキンマン";

		BM.TextUp("TextUp");
		AudioController.Stop("upscreen");
		CM.CharaMultiMode("on");

		SerifuChange();
	}

	public void SerifuChange() {

		AudioController.Play("btn_tap");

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

	void UseItem(string SpriteName) {


		if(SpriteName =="st08_herb"){//アイテム使用説明
			
			if(!herb_useflg && !herb_upflg){
				herb_upflg = true;
			}else if(!herb_useflg && herb_upflg){
				herb_useflg= true;
			}else if(herb_useflg && herb_upflg){
				herb_useflg= false;
				herb_upflg = false;
			}
		}
		
		if(SpriteName =="st08_pestle"){//アイテム使用説明
			
			if(!pestle_useflg && !pestle_upflg){
				pestle_upflg = true;
			}else if(!pestle_useflg && pestle_upflg){
				pestle_useflg= true;
			}else if(pestle_useflg && pestle_upflg){
				pestle_useflg= false;
				pestle_upflg = false;
			}
		}

		if(SpriteName =="st08_mortar"){//アイテム使用説明

			if(!mortar_useflg && !mortar_upflg){
				mortar_upflg = true;
			}else if(!mortar_useflg && mortar_upflg){
				mortar_useflg= true;
			}else if(mortar_useflg && mortar_upflg){
				mortar_useflg= false;
				mortar_upflg = false;
			}
		}
	}

	public void ItemUseFlgOff(string SpriteName){

		if(SpriteName =="st08_herb"){//アイテム使用説明
			herb_useflg= false;
			herb_upflg = false;
		}
		
		if(SpriteName =="st08_mortar"){//アイテム使用説明
			mortar_useflg= false;
			mortar_upflg = false;
		}
		
		if(SpriteName =="st08_pestle"){//アイテム使用説明
			pestle_useflg= false;
			pestle_upflg = false;
		}
	}


	void GimmicAction(string GimmicName) {
		if(GimmicName == "St08_Trump") {
			CM.upscreen_mode = true;
			if(!trump_flg){
				StageTextProcessing(17);//会話テキスト
			}else{
				StageTextProcessing(21);//会話テキスト
			}
		}
		if(GimmicName == "Up_Trump") {
			if(!trump_reverse){
				Up_Trump.SetSprite("st08_trump_back");
				trump_reverse = true;
			}else{
				Up_Trump.SetSprite("st08_trump_front");
				trump_reverse = false;
			}
			if(!trump_flg){
				UpScreenCloseBtn.SetActive(false);
				SerifuCnt = 18;
				SerifuChange();
				trump_flg = true;
			}
		}
		if(GimmicName == "St08_PumpkinMan") {
			if(!pumpkin_flg){
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 22;
			SerifuChange();
			}else{
				BM.UpScreen("TextUp");
				SerifuCnt = 22;
				StageTextProcessing(22);
			}
		}

		if(GimmicName == "Room_Kitchin_Pin") {
			CM.upscreen_mode = true;
			StageTextProcessing(43);
		}

		if(GimmicName == "Up_Pin") {
			CM.upscreen_mode = true;
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 44;
			SerifuChange();
			Pin_Parts.renderer.enabled = false;
			Room_Kitchin_Pin.renderer.enabled = false;
			Room_Kitchin_Pin.collider.enabled = false;
		}

		if(GimmicName == "St08_Mortar") {
			IM.ItemGet(3);
			St08_Mortar.renderer.enabled = false;
			St08_Mortar.collider.enabled = false;
			BM.UpScreen("st08_mortar");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 47;
			SerifuChange();
		}

		if(GimmicName == "Up_Mortar") {
			// The herb and pestle checks run on the same tap, and putting the herb in sets
			// herb_flg, which the pestle branch needs.
			if(herb_useflg || herb_upflg){
				CM.upscreen_mode = false;
				IM.UseItemViewDisable("st08_herb");//アイテムを使用した際は使用フラグを変更
				herb_useflg = false;
				herb_upflg = false;
				StageTextProcessing(51);//会話テキスト
				herb_flg = true;
				Herb_In.renderer.enabled = true;
			}
			// pestle_flg is set by TapBtnAction at count 55. Each tap then plays the pestle
			// animation, and the tenth tap swaps the herb sprites, turns off the mortar's collider
			// and starts the dialogue from 56. BackBtnAction clears the stage at 59.
			if(pestle_flg){
				tap_cnt ++;
				st08_anim.Play("St08_Pestle_Move");
				if(tap_cnt == 10){
				Herb_In.renderer.enabled = false;
				Herb_Mill.renderer.enabled = true;
				Up_Mortar.collider.enabled = false;
					UpScreenCloseBtn.SetActive(false);
					SerifuCnt = 56;
					SerifuChange();
				}

			}else if(pestle_useflg|| pestle_upflg){
				if(herb_flg){
					CM.upscreen_mode = false;
					Item_Mortar.collider.enabled = false;
					UpScreenCloseBtn.SetActive(false);
					SerifuCnt = 52;
					SerifuChange();
				}
			}
		}
	}

	public void TapBtnAction() {
		if(SerifuCnt == 36) {
			IM.ItemGet(1);
			BM.BackBtnOnMouseDown("TextUp");
			BM.UpScreen("st08_herb");
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 35;
			SerifuChange();
		}
		
		// Count 46 follows the pin dialogue started at 44. It closes the pin view, opens the
		// pestle view and gives item 2.
		if(SerifuCnt == 46) {
			BM.BackBtnOnMouseDown("Room_Kitchin_Pin");
			BM.UpScreen("st08_pestle");
			IM.ItemGet(2);
			StageTextProcessing(45);//会話テキスト
		}
		if(SerifuCnt == 55) {
			Item_Mortar.collider.enabled = true;
			UpScreenCloseBtn.SetActive(false);
			pestle_flg = true;
		}
	}

	public void BackBtnAction() {
		CM.upscreen_mode = false;
		if(SerifuCnt == 16) {
			CM.CharaMultiMode("off");
		}
		if(SerifuCnt == 22 && pumpkin_flg) {
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			St08_Input.SetActive(true);
		}
		if(SerifuCnt == 25) {
			pumpkin_flg = true;
			BM.UpScreen("TextUp");
			UpScreenCloseBtn.SetActive(false);
			St08_Input.SetActive(true);
		}
		if(SerifuCnt == 59) {
			StartCoroutine(BM.StageClear());
		}
	}

	void UpScreenSerifu(string Name) {
	}
	public IEnumerator GoAlpha0(tk2dSprite sprite,float sec, System.Action cb)
	{
		float aTime=0f;
		
		while(aTime<sec) {
			aTime+=Time.deltaTime/2.0f;
			// Alpha falls from 1 toward 0 as aTime approaches sec. aTime grows by half the frame
			// time, so the fade takes twice sec.
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,1-aTime/sec);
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

	public void OnChange(string text){
		// Trailing newlines, ASCII spaces and full-width spaces are removed, so an answer typed
		// with a trailing space still matches.
		WordsInputText = text.TrimEnd('\n',' ','　');	
	}

	public void InputCheck(){
		// The match is exact, so only these four spellings pass and a mixed case such as "jAck"
		// fails. Either way the input is cleared and the panel closes. Success enables
		// PumpkinMan's collider, disables St08_PumpkinMan's and starts the dialogue from 29, while
		// failure starts it from 26.
		if(WordsInputText == "jack" || WordsInputText == "Jack" || WordsInputText == "JACK"|| WordsInputText == "ジャック") {
			WordsInputText = string.Empty;
			InputText.text = WordsInputText;
			PumpkinMan.collider.enabled = true;
			St08_PumpkinMan.collider.enabled = false;
			St08_Input.SetActive(false);
			UpScreenCloseBtn.SetActive(false);
			CM.pumpkinman_name = "ジャック";

			SerifuCnt = 29;
			SerifuChange();
		}else{
			WordsInputText = string.Empty;
			InputText.text = WordsInputText;
			St08_Input.SetActive(false);
			UpScreenCloseBtn.SetActive(false);
			SerifuCnt = 26;
			SerifuChange();
		}
	}
}
