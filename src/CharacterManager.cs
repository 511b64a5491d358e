/*
 * Drives the dialogue display for the talking characters. At start it finds the portrait, face,
 * frame and label widgets by name. It then shows, hides, tints and moves them, and sets the
 * speaker's name and text. Most public methods take a speaker key and pick a character by
 * substring match in a fixed order, but CharacterFaceChange needs an exact key. SerifuChange is
 * the entry point for object text: it maps an object name to a row of ItemText, and
 * StageTextProcessing applies that row through the name, face, show and highlight methods in turn.
 * Two flags, cmulti_mode and upscreen_mode, decide which portraits CharaUpOn shows.
 */
using UnityEngine;
using System.Collections;

public class CharacterManager : MonoBehaviour {

	BtnManager BM;
	public GameObject CharacterObj;			//キャラ顔オブジェクトの変数
	public GameObject TextFrameObj;			//キャラ顔枠オブジェクトの変数
	public GameObject NameFrameObj;			//キャラ名前枠オブジェクトの変数
	public UILabel TextLabel;				//テキストラベルの変数
	public UI2DSprite Fooko_sprt;			//各キャラの変数
	public UISprite FookoFace_sprt;
	public UI2DSprite Heeko_sprt;
	public UISprite HeekoFace_sprt;
	public UI2DSprite Hoochan_sprt;
	public UISprite HoochanFace_sprt;
	public UI2DSprite Witch_sprt;
	public UISprite WitchFace_sprt;
	public UI2DSprite Devil_sprt;
	public UI2DSprite Devil_St01sprt;
	/// <summary>
	/// NonSerialized keeps these display names out of the Inspector, so the values in the
	/// initializers are the ones used; CharaNameChange copies one of them into NameLabel.
	/// </summary>
	[System.NonSerialized]
	public string fooko_name = "ふーこ";	//各キャラの名前を定義
	[System.NonSerialized]
	public string heeko_name = "へーこ";
	[System.NonSerialized]
	public string hoochan_name = "ほーちゃん";
	[System.NonSerialized]
	public string witch_name = "魔女";
	[System.NonSerialized]
	public string devil_name = "ファミー";
	[System.NonSerialized]
	public string devilst01_name = "ぬいぐるみ?";
	[System.NonSerialized]
	public string pumpkinman_name = "ジャック";
	/// <summary>
	/// Set only by CharaMultiMode; while true, CharaUpOn keeps the three main characters on screen
	/// together instead of showing one speaker.
	/// </summary>
	private bool cmulti_mode = false;		//顔の位置が変わるフラグ
	/// <summary>
	/// When true it overrides cmulti_mode in CharaUpOn and hides every portrait; SerifuChange sets
	/// it to true on each call.
	/// </summary>
	public bool upscreen_mode = false;		//アップの時は他の人の表示を消すフラグ
	/// <summary>
	/// These choose between two text rows for the same object in SerifuChange: st03_flag uses row 3
	/// while st03_flg is false and row 4 once it is true, and st09_tongs uses row 15 or 16 the same
	/// way.
	/// </summary>
	public bool st03_flg = false;
	public bool st09_flg = false;
	public UILabel NameLabel;				//名前ラベルの変数

	/// <summary>
	/// Table of text rows; each row gives a speaker key in Charactor and the line in Text, and
	/// SerifuChange indexes it by number.
	/// </summary>
	public TextList ItemText;

	/// <summary>
	/// GameObject.Find only returns active objects, so the named roots must be active when Start
	/// runs. The portrait children are found through transform.Find, which also reaches inactive
	/// children. A missing name leaves null and throws when GetComponent or transform is used on
	/// it.
	/// </summary>
	void Start () {
		BM = GameObject.Find("BtnManager").GetComponent<BtnManager>();
		CharacterObj = GameObject.Find ("Character");
		TextFrameObj = GameObject.Find ("TextFrame");
		NameFrameObj = GameObject.Find("NameFrame");
		NameLabel = GameObject.Find ("NameLabel").GetComponent<UILabel>();
		TextLabel = GameObject.Find ("TextLabel").GetComponent<UILabel>();
		Fooko_sprt = CharacterObj.transform.Find ("Fooko_Base").GetComponent<UI2DSprite>();
		FookoFace_sprt = CharacterObj.transform.Find ("Fooko_Base/Fooko_Face").gameObject.GetComponent<UISprite>();
		Heeko_sprt = CharacterObj.transform.Find ("Heeko_Base").GetComponent<UI2DSprite>();
		HeekoFace_sprt = CharacterObj.transform.Find ("Heeko_Base/Heeko_Face").gameObject.GetComponent<UISprite>();
		Hoochan_sprt = CharacterObj.transform.Find ("HooChan_Base").GetComponent<UI2DSprite>();
		HoochanFace_sprt = CharacterObj.transform.Find ("HooChan_Base/HooChan_Face").gameObject.GetComponent<UISprite>();
		Witch_sprt = CharacterObj.transform.Find ("Witch_Base").GetComponent<UI2DSprite>();
		WitchFace_sprt = CharacterObj.transform.Find ("Witch_Base/Witch_Face").gameObject.GetComponent<UISprite>();
		Devil_sprt = CharacterObj.transform.Find ("Devil_Base").GetComponent<UI2DSprite>();
		Devil_St01sprt = CharacterObj.transform.Find ("DevilSt01_Base").GetComponent<UI2DSprite>();
	}

	/// <summary>
	/// Only the containers are turned on; portraits hidden by CharaFaceOff stay hidden until
	/// CharaUpOn re-enables them.
	/// </summary>
	public void CharaFaceOn(){
		CharacterObj.SetActive (true);
		TextFrameObj.SetActive (true);
	}

	public void CharaFaceOff(){
		CharacterObj.SetActive (false);
		TextFrameObj.SetActive (false);
		Fooko_sprt.gameObject.SetActive(false);
		Heeko_sprt.gameObject.SetActive(false);
		Hoochan_sprt.gameObject.SetActive(false);
		Witch_sprt.gameObject.SetActive(false);
		Devil_sprt.gameObject.SetActive(false);
		Devil_St01sprt.gameObject.SetActive(false);
	}

	/// <summary>
	/// Picks which portraits show for a speaker key. The checks are substring matches taken in
	/// order, and the first hit wins: "Heeko_Smile" stops at the Heeko branch. Each branch starts
	/// from CharaUpAllOff so earlier portraits do not linger. The face sprite is updated at the end
	/// in every mode.
	/// </summary>
	public void CharaUpOn(string CharaName){
		//通常会話時の処理
		if(cmulti_mode == false && upscreen_mode == false){
			if(CharaName.Contains("Fooko_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Fooko_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Heeko_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Heeko_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Hoochan_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Hoochan_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Witch_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Witch_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Devil_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Devil_sprt.gameObject.SetActive(true);
				
			}else if(CharaName.Contains("DevilSt01")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Devil_St01sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("PumpkinMan")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);

			}else{
				CharaUpAllOff();
				NameFrameObj.SetActive(false);
			}
		}

		//複数人会話中の処理
		else if(cmulti_mode == true && upscreen_mode == false){
			if(CharaName.Contains("Fooko_")){
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
				Fooko_sprt.gameObject.SetActive(true);
				Heeko_sprt.gameObject.SetActive(true);
				Hoochan_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Heeko_")){
				CharaUpAllOff();
				Fooko_sprt.gameObject.SetActive(true);
				Heeko_sprt.gameObject.SetActive(true);
				Hoochan_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Hoochan_")){
				CharaUpAllOff();
				Fooko_sprt.gameObject.SetActive(true);
				Heeko_sprt.gameObject.SetActive(true);
				Hoochan_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Witch_")){
				CharaUpAllOff();
				Witch_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("Devil_")){
				CharaUpAllOff();
				Devil_sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("DevilSt01")){
				CharaUpAllOff();
				Devil_St01sprt.gameObject.SetActive(true);

			}else if(CharaName.Contains("PumpkinMan")){
				CharaUpAllOff();

			}else{
				CharaUpAllOff();
				NameFrameObj.SetActive(false);
			}
		}
		
		//obj調査テキストを表示
		else if(upscreen_mode == true){
			if(CharaName.Contains("Item")){
				CharaUpAllOff();
				NameFrameObj.SetActive(false);
			}else{
				CharaUpAllOff();
				NameFrameObj.SetActive(true);
			}
		}

		// Runs in all three modes, so a key with no face case, such as PumpkinMan, also reaches
		// the default log there.
		CharacterFaceChange(CharaName);
	}

	/// <summary>
	/// Hides only the matching portrait and leaves the name frame and the other portraits
	/// untouched; PumpkinMan and unknown keys do nothing.
	/// </summary>
	public void CharaUpOff(string CharaName){
		if(CharaName.Contains("Fooko_")){
			Fooko_sprt.gameObject.SetActive(false);
			
		}else if(CharaName.Contains("Heeko_")){
			Heeko_sprt.gameObject.SetActive(false);

		}else if(CharaName.Contains("Hoochan_")){
			Hoochan_sprt.gameObject.SetActive(false);
		
		}else if(CharaName.Contains("Witch_")){
			Witch_sprt.gameObject.SetActive(false);
		
		}else if(CharaName.Contains("Devil_")){
			Devil_sprt.gameObject.SetActive(false);
		
		}else if(CharaName.Contains("DevilSt01")){
			Devil_St01sprt.gameObject.SetActive(false);
		}
	}

	public void CharaUpAllOff(){
		Fooko_sprt.gameObject.SetActive(false);
		Heeko_sprt.gameObject.SetActive(false);
		Hoochan_sprt.gameObject.SetActive(false);
		Witch_sprt.gameObject.SetActive(false);
		Devil_sprt.gameObject.SetActive(false);
		Devil_St01sprt.gameObject.SetActive(false);
	}

	/// <summary>
	/// Unlike the other methods, this switch needs an exact key such as "Heeko_Angry", and it swaps
	/// the sprite on that character's face widget. Keys with no case only log "NoSprite:" plus the
	/// key and change nothing.
	/// </summary>
	public void CharacterFaceChange(string SpriteName){
		switch (SpriteName)
		{
		case "Fooko_Happy": FookoFace_sprt.spriteName = "face_fooko_happy"; break;
		case "Fooko_Surprise": FookoFace_sprt.spriteName = "face_fooko_surprise"; break;
		case "Fooko_Trouble": FookoFace_sprt.spriteName = "face_fooko_trouble"; break;
		case "Fooko_Excuse": FookoFace_sprt.spriteName = "face_fooko_excuse"; break;
		case "Fooko_Cry": FookoFace_sprt.spriteName = "face_fooko_cry"; break;
			
		case "Heeko_Happy": HeekoFace_sprt.spriteName = "face_heeko_happy"; break;
		case "Heeko_Surprise": HeekoFace_sprt.spriteName = "face_heeko_surprise"; break;
		case "Heeko_Trouble": HeekoFace_sprt.spriteName = "face_heeko_trouble"; break;
		case "Heeko_Angry": HeekoFace_sprt.spriteName = "face_heeko_angry"; break;
		case "Heeko_Laugh": HeekoFace_sprt.spriteName = "face_heeko_laugh"; break;
		case "Heeko_Smile": HeekoFace_sprt.spriteName = "face_heeko_smile"; break;

		case "Hoochan_Normal": HoochanFace_sprt.spriteName = "face_hoochan_normal"; break;
		case "Hoochan_Surprise": HoochanFace_sprt.spriteName = "face_hoochan_surprise"; break;
		case "Hoochan_Cry": HoochanFace_sprt.spriteName = "face_hoochan_cry"; break;
		case "Hoochan_Smile": HoochanFace_sprt.spriteName = "face_hoochan_smile"; break;

		case "Witch_Happy": WitchFace_sprt.spriteName = "face_heeko_happy"; break;
		case "Witch_Surprise": WitchFace_sprt.spriteName = "face_heeko_surprise"; break;
		case "Witch_Trouble": WitchFace_sprt.spriteName = "face_heeko_trouble"; break;
		case "Witch_Angry": WitchFace_sprt.spriteName = "face_heeko_angry"; break;
		case "Witch_Laugh": WitchFace_sprt.spriteName = "face_heeko_laugh"; break;
		case "Witch_Smile": WitchFace_sprt.spriteName = "face_heeko_smile"; break;

		// Listed so the key does not reach the log; the Devil portrait has no separate face
		// widget.
		case "Devil_Normal": break;
		// Rather than changing a face, this key replaces the Devil portrait with the DevilSt01
		// portrait.
		case "DevilSt01": Devil_sprt.gameObject.SetActive(false); Devil_St01sprt.gameObject.SetActive(true); break;

		default: Debug.Log("NoSprite:" + SpriteName); break;
		}
	}

	/// <summary>
	/// Uses substring matches in the same order as CharaUpOn; a key that matches none leaves the
	/// previous name in NameLabel.
	/// </summary>
	public void CharaNameChange(string CharaName){
		if(CharaName.Contains("Fooko_")){
			NameLabel.text = fooko_name;
			
		}else if(CharaName.Contains("Heeko_")){
			NameLabel.text = heeko_name;
			
		}else if(CharaName.Contains("Hoochan_")){
			NameLabel.text = hoochan_name;
			
		}else if(CharaName.Contains("Witch_")){
			NameLabel.text = witch_name;
			
		}else if(CharaName.Contains("Devil_")){
			NameLabel.text = devil_name;
			
		}else if(CharaName.Contains("DevilSt01")){
			NameLabel.text = devilst01_name;
			
		}else if(CharaName.Contains("PumpkinMan")){
			NameLabel.text = pumpkinman_name;
			
		}else {
		}
	}

	/// <summary>
	/// Dims everyone through CharaSpotOff first, then restores a white tint (1,1,1,1, the sprite's
	/// own colours) on the matching portrait and face. An unmatched key leaves everyone dimmed.
	/// Devil and DevilSt01 have only a body sprite to restore.
	/// </summary>
	public void CharaSpotOn(string CharaName){
		CharaSpotOff();
		
		if(CharaName.Contains("Fooko_")){
			Fooko_sprt.color = new Color(1f,1f,1f,1f);
			FookoFace_sprt.color = new Color(1f,1f,1f,1f);
			
		}else if(CharaName.Contains("Heeko_")){
			Heeko_sprt.color = new Color(1f,1f,1f,1f);
			HeekoFace_sprt.color = new Color(1f,1f,1f,1f);
			
		}else if(CharaName.Contains("Hoochan_")){
			Hoochan_sprt.color = new Color(1f,1f,1f,1f);
			HoochanFace_sprt.color = new Color(1f,1f,1f,1f);
			
		}else if(CharaName.Contains("Witch_")){
			Witch_sprt.color = new Color(1f,1f,1f,1f);
			WitchFace_sprt.color = new Color(1f,1f,1f,1f);
		}else if(CharaName.Contains("Devil_")){
			Devil_sprt.color = new Color(1f,1f,1f,1f);
			
		}else if(CharaName.Contains("DevilSt01")){
			Devil_St01sprt.color = new Color(1f,1f,1f,1f);

		}else {
		}
	}	

	/// <summary>
	/// 96/255 ≈ 0.376 on each colour channel darkens every portrait and face to about 38%
	/// brightness, at full opacity.
	/// </summary>
	public void CharaSpotOff(){
		
			Fooko_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			FookoFace_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			
			Heeko_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			HeekoFace_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			
			Hoochan_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			HoochanFace_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			
			Witch_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			WitchFace_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			Devil_sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);
			
			Devil_St01sprt.color = new Color(96f/255f,96f/255f,96f/255f,1f);

	}	

	/// <summary>
	/// Only the exact strings "on" and "off" do anything. Each pair of anchor offsets keeps the
	/// sprite's width and only moves it. Fooko spans 408-84 = 324 in one mode and 284-(-40) = 324
	/// in the other, a shift of 124 that matches its x move from -198 to -74. Heeko keeps a width
	/// of 362 and Hoochan 272.
	/// </summary>
	public void CharaMultiMode(string mode){
		if(mode == "on"){		//ネーム枠ある時の位置調整
			cmulti_mode = true;
			Fooko_sprt.transform.localPosition = new Vector3(-74f, -100f, 0f);
			Fooko_sprt.leftAnchor.absolute = 84;
			Fooko_sprt.rightAnchor.absolute = 408;
			
			Heeko_sprt.transform.localPosition = new Vector3( 169f, -100f, 0f);
			// A negative x scale mirrors Heeko in the trio layout; the off branch resets it to 1.
			Heeko_sprt.transform.localScale = new Vector3(-1,1,1);
			Heeko_sprt.leftAnchor.absolute = 308;
			Heeko_sprt.rightAnchor.absolute = 670;
			
			Hoochan_sprt.transform.localPosition = new Vector3(-185f, -100f, 0f);
			Hoochan_sprt.leftAnchor.absolute = -1;
			Hoochan_sprt.rightAnchor.absolute = 271;
		}

		if(mode == "off"){	//ネーム枠ない時の位置調整
			cmulti_mode = false;
			Fooko_sprt.transform.localPosition = new Vector3(-198f, -100f, 0f);
			Fooko_sprt.leftAnchor.absolute = -40;
			Fooko_sprt.rightAnchor.absolute = 284;
			
			Heeko_sprt.transform.localPosition = new Vector3( -164f, -100f, 0f);
			Heeko_sprt.transform.localScale = new Vector3(1,1,1);
			Heeko_sprt.leftAnchor.absolute = -25;
			Heeko_sprt.rightAnchor.absolute = 337;
			
			Hoochan_sprt.transform.localPosition = new Vector3(-164f, -100f, 0f);
			Hoochan_sprt.leftAnchor.absolute = 20;
			Hoochan_sprt.rightAnchor.absolute = 292;
		}

	}

	/// <summary>
	/// Maps an object name to a row of ItemText and shows it. upscreen_mode is set before the
	/// switch, so it is set even when the name is unknown and only logged.
	/// </summary>
	public void SerifuChange(string Name){
		upscreen_mode = true;
		switch (Name)
		{
			//仕掛け出現 仕掛け出現 仕掛け出現//
			case "st00_zombie": StageTextProcessing(23); break;
			case "st00_fox": StageTextProcessing(24); break;
			case "st00_mummy": StageTextProcessing(25); break;
			case "st00_magician": StageTextProcessing(26); break;

			//仕掛けクリック時のテキスト 仕掛けクリック時のテキスト 仕掛けクリック時のテキスト//
			case "st01_mask": StageTextProcessing(0); break;
			case "st02_cutter": StageTextProcessing(1); break;
			case "st02_piece": StageTextProcessing(2); break;
			case "st03_flag": if(!st03_flg){StageTextProcessing(3);}else{StageTextProcessing(4);} break;
			case "st03_key": StageTextProcessing(5); break;
			case "st04_pic": StageTextProcessing(6); break;
			case "st05_book": StageTextProcessing(7); break;
			case "st05_can": StageTextProcessing(8); break;
			case "st06_bowl": StageTextProcessing(9); break;
			case "st07_mummy_hand": StageTextProcessing(10); break;
			case "st07_sewing": StageTextProcessing(11); break;
			case "st08_herb": StageTextProcessing(12); break;
			case "st08_mortar": StageTextProcessing(13); break;
			case "st08_pestle": StageTextProcessing(14); break;
			case "st09_tongs": if(!st09_flg){StageTextProcessing(15);}else{StageTextProcessing(16);} break;
			case "st09_ball_01": StageTextProcessing(17);break;
			case "st09_ball_02": StageTextProcessing(18);break;
			// Both balls share row 18.
			case "st09_ball_03": StageTextProcessing(18);break;
			case "st10_cane": StageTextProcessing(19); break;
			case "st10_stick": StageTextProcessing(20); break;
			case "st10_star_red": StageTextProcessing(21); break;
			case "st10_star_yellow": StageTextProcessing(22); break;

		default: Debug.Log("NoSprite:" + Name); break;
		}
	}

	/// <summary>
	/// num must be a valid index into ItemText.Data. The order is name, face, portraits (CharaUpOn
	/// calls CharacterFaceChange again), containers on, then highlight, and the text last.
	/// </summary>
	void StageTextProcessing(int num){
		CharaNameChange(ItemText.Data[num].Charactor);
		CharacterFaceChange(ItemText.Data[num].Charactor);
		CharaUpOn(ItemText.Data[num].Charactor);
		CharaFaceOn();
		CharaSpotOn(ItemText.Data[num].Charactor);
		// Text rows mark line breaks with the two characters ¥ and n, which are turned into real
		// newlines here.
		TextLabel.text = ItemText.Data[num].Text.Replace("¥n","\n");	//RLのセリフ
	}

	/// <summary>
	/// Fades the sprite's RGB from black up to white while keeping its alpha. aTime grows by half
	/// the frame time, so the fade lasts about 2 × sec seconds. With sec = 1 at 60 fps, each frame
	/// adds about 0.0083 and the loop ends after about 120 frames. If sec is 0 or less, the loop is
	/// skipped and cb runs at once.
	/// </summary>
	public IEnumerator GoColor255(tk2dSprite sprite, float sec, System.Action cb)
	{
		var aTime = 0f;
		
		while (aTime < sec)
		{
			aTime += Time.deltaTime/2.0f;

			sprite.color = new Color(aTime/sec, aTime/sec, aTime/sec, sprite.color.a);

			yield return 0;
		}
		
		// The callback runs after the loop, and one more frame is yielded after it.
		if (cb != null)
		{
			cb();
		}
		
		yield return 0;
	}
}
