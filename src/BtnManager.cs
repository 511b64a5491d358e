/*
 * Runs one stage scene: Awake finds the scene objects by name, Start puts the player in the
 * stage's first room, and Update raycasts each click and sends the hit object's name to close-ups,
 * item pickups, doors and the clear button. Rooms use the indices 0 to 8 both in StageStat and in
 * StageSet (Bg01 to Bg09). Each move writes the new index to StageStat, reads it back into
 * StagetState and swaps backgrounds so the current one sits at Bg01's first position. All close-up
 * screens share one slot, UpScreenNameString: an open only sets up while it is empty, and a close
 * clears it. From stage 5 on, moves also drive a zombie chase that ends in a sword fight, a reset,
 * or the GameOver coroutine.
 */
using System.Collections;
using UnityEngine;

public class BtnManager : MonoBehaviour
{
	/// <summary>
	/// Receives the UseItem, ItemUseFlgOff and GimmicAction messages by SendMessage, so its scripts
	/// must define those method names.
	/// </summary>
	private GameObject Manager;

	private GameObject ClearObj;

	private ItemManager IM;

	private CharacterManager CM;

	private HintWebView HM;

	[SerializeField]
	private TextList GimmicText;

	private UICamera UiCamera;

	private GameObject StageBase;

	/// <summary>
	/// Backgrounds indexed by room state: element i is the child "Bg0" + (i + 1), so state 2 is
	/// Bg03 and state 8 is Bg09.
	/// </summary>
	private GameObject[] StageSet = new GameObject[9];

	private Vector3[] StagePos;

	/// <summary>
	/// Bg01's local position read in Awake, while state 0 is current. Whichever background is
	/// current is moved here, and close-ups centre their object on its x and y.
	/// </summary>
	private Vector3 TempCenterPos;

	/// <summary>
	/// Stage number taken from the scene name after its first two characters, so a scene named
	/// "st05" gives 5.
	/// </summary>
	private int StageNum;

	private UISprite StageNameSprite;

	private UILabel StageNameLabel;

	/// <summary>
	/// StageMove only swaps backgrounds while this is false.
	/// </summary>
	private bool slide_on_flag;

	/// <summary>
	/// Local copy of StageStat's room state. Each move sets StageStat first and then reads the
	/// value back here, so the two stay equal.
	/// </summary>
	public int StagetState;

	/// <summary>
	/// Room state from before the latest move. StageMove uses it to send the old background away.
	/// </summary>
	public int PrevStageState;

	/// <summary>
	/// Which group the current room is in: 0 for states 0 and 1, 1 for states 2 to 4, 2 for states
	/// 5 to 8. The move methods branch on it.
	/// </summary>
	private int FloorNum;

	/// <summary>
	/// Left, right and centre moves are ignored while this is true.
	/// </summary>
	private bool ScaleUp;

	private GameObject stage_gimmic;

	/// <summary>
	/// Children of the "Gimmic" object, in hierarchy order. A click whose hit name matches one of
	/// them opens a close-up.
	/// </summary>
	private GameObject[] stage_gimmic_obj;

	/// <summary>
	/// World positions of the gimmick children saved in Awake, so each can go back to its place
	/// when its close-up closes.
	/// </summary>
	private Vector3[] gimmic_pos;

	private int child_num;

	/// <summary>
	/// Name of the close-up now open, or empty when none is open. UpScreen, TextUp and ItemUpScreen
	/// only set up while it is empty. BackBtnOnMouseDown and ItemGetUpBack clear it only when the
	/// name matches a gimmick child, so any other name stays in the slot and blocks later opens
	/// from setting up.
	/// </summary>
	public string UpScreenNameString;

	private string BackBtnStr;

	public GameObject BtnTapObj;

	public GameObject UpscreenCloseBtn;

	public GameObject TextCloseBtn;

	private bool UpscreenOn_flg;

	private bool ItemscreenOn_flg;

	private bool TextscreenOn_flg;

	/// <summary>
	/// Starts at 1 in Awake. In UseItemFrame, values 1 to 4 pick single selection and anything else
	/// goes to MultipleItemSelect.
	/// </summary>
	private int ItemSelectMode;

	private GameObject Clear_BtnObj;

	/// <summary>
	/// Navigation buttons: 0 is left, 1 is right, 2 is in/centre. Each room state turns on its own
	/// set.
	/// </summary>
	public UISprite[] UiBtn = new UISprite[3];

	/// <summary>
	/// Item slot icons, 0-based. Methods that take a frame number use 1 to 4, so frame n uses index
	/// n - 1.
	/// </summary>
	private UISprite[] UseItemSprite = new UISprite[4];

	/// <summary>
	/// Slot frames. Their sprite name, "item_box_on" or "item_box_off", doubles as the selected
	/// flag read by the item methods.
	/// </summary>
	private UISprite[] ItemUseFocus = new UISprite[4];

	/// <summary>
	/// Per slot: tapped once and selected.
	/// </summary>
	private bool[] ItemPush = new bool[4];

	/// <summary>
	/// Per slot: tapped again, so its enlarged item close-up is open.
	/// </summary>
	private bool[] ItemUp = new bool[4];

	private GameObject ToolBar;

	private GameObject TopToolBar;

	private GameObject BottomToolBar;

	private GameObject Menu;

	public string email = "None";

	private GameObject Joint;

	private UISprite JointStNum_sprt;

	private GameObject NewFadein;

	private GameObject Tk2dFadeCollider;

	private UISprite fade;

	/// <summary>
	/// Length of the clear fade, picked once per scene between 0.8 and 1.3. StageClear adds only
	/// half of deltaTime per frame, so the fade takes twice this many seconds.
	/// </summary>
	private float fadetime;

	public bool ClearMode;

	private tk2dSprite clearbtn;

	/// <summary>
	/// Set by Update when "btn_clear" is hit. It picks StageClear's fade-and-finish branch over its
	/// show-the-button branch.
	/// </summary>
	private bool clear_tap;

	private GameObject GameOver_obj;

	private UISprite[] Blood = new UISprite[3];

	private UISprite Over_Deco;

	private UISprite Over_Logo;

	private GameObject Over_BottomBtn;

	/// <summary>
	/// Chooses GameOver's ending: false shows the game-over logo and bottom buttons, true shows
	/// End_Logo and the result buttons.
	/// </summary>
	public bool Bad_flg;

	private UISprite End_Logo;

	private GameObject ResultBottunAnchor;

	public string subject;

	private string StorURL;

	private string TelmerexURL;

	public GameObject ReviewPopUpObj;

	private int ReviewDispNum;

	private UISprite MenuStNum_sprt;

	private UISprite BtnClose;

	private UISprite MenuBtn;

	public bool paused;

	/// <summary>
	/// Moves counted while no zombie is active. From 10 on, every move in corridor state 3 or 4
	/// rolls for a zombie.
	/// </summary>
	public int move_cnt;

	/// <summary>
	/// Moves made while a zombie chases. The fifth one starts the death sequence.
	/// </summary>
	private int dead_cnt;

	/// <summary>
	/// True while a zombie is active. It blocks close-ups, item pickups, interactables and
	/// GimmicAction, and makes moves and doors call ZombieStalker.
	/// </summary>
	public bool system_mode;

	/// <summary>
	/// Which zombie appeared: 1 or 2, picked by the roll in ZombieSystem. It selects the sprite set
	/// used by ZombieStalker, ZombieIn and ZombieOut.
	/// </summary>
	private int zombie_number;

	public tk2dSprite RedScreen_sprt;

	public GameObject RedScreen_Collider;

	public tk2dSprite Zombie_01_up;

	public tk2dSprite Zombie_02_up;

	private bool timer_on;

	public tk2dSprite Bg01_Zombie_01;

	public tk2dSprite Bg01_Zombie_02;

	public tk2dSprite Bg02_Zombie_01;

	public tk2dSprite Bg02_Zombie_02;

	public tk2dSprite Bg03_Zombie_01;

	public tk2dSprite Bg03_Zombie_02;

	public tk2dSprite Bg04_Zombie_01;

	public tk2dSprite Bg04_Zombie_02;

	public tk2dSprite Bg05_Zombie_01;

	public tk2dSprite Bg05_Zombie_02;

	public tk2dSprite Bg07_Zombie_01;

	public tk2dSprite Bg07_Zombie_02;

	public tk2dSprite Bg08_Zombie_01;

	public tk2dSprite Bg08_Zombie_02;

	public tk2dSprite Bg06_Zombie_01;

	public tk2dSprite Bg06_Zombie_02;

	public tk2dSprite Room_Witch_Sword;

	private Animation zombie_damage;

	/// <summary>
	/// Sword hits in the fight. The tenth hit ends the zombie, and RedScreen also stops when it
	/// sees 10.
	/// </summary>
	private int attack_cnt;

	/// <summary>
	/// Seconds left in the fight, counted down by Timer while timer_on. Zombie_Reset sets it back
	/// to 5.
	/// </summary>
	private float timer_cnt = 5f;

	private Animation Bg01_doll;

	private Animation Bg07_doll;

	private Animation Bg02_drawer;

	public tk2dSprite Living_L_Shelf_Open;

	public tk2dSprite Living_R_Drawer;

	public tk2dSprite Room_Kitchin_Drawer;

	/// <summary>
	/// Open or closed state of the interactables toggled in UpScreenGimmic. Each tap flips the flag
	/// and the renderer.
	/// </summary>
	public bool liv_l_shelf_tgl;

	public bool liv_r_drawer_tgl;

	public bool liv_r_cabinet;

	public bool kitchin_drawer_tgl;

	/// <summary>
	/// Collection icons: index n shows cupcake n + 1 when its PlayerPrefs key is "on".
	/// </summary>
	private tk2dSprite[] Collection = new tk2dSprite[10];

	public tk2dSprite CapCake;

	/// <summary>
	/// Set by CollectionSet when any cupcake was collected before. Cupcake pickups show text 11
	/// instead of 10 when it is true.
	/// </summary>
	private bool first_get;

	/// <summary>
	/// Counts collected cupcakes for the stage-10 artwork check against Collection.Length.
	/// </summary>
	private int collection_cnt;

	/// <summary>
	/// The fight's red-screen coroutine, started in ZombieIn. The tenth hit and Dead stop it
	/// through this field.
	/// </summary>
	private IEnumerator coroutine;

	private void Awake()
	{
		// GameObject.Find only returns active objects, so every object looked up here must be
		// active when the scene loads.
		this.Manager = GameObject.Find("Manager");
		this.ClearObj = GameObject.Find("ClearObj");
		this.IM = GameObject.Find("ItemManager").GetComponent<ItemManager>();
		this.CM = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();
		this.HM = GameObject.Find("HintViewAnchor").GetComponent<HintWebView>();
		this.UiCamera = GameObject.Find("UI Camera").GetComponent<UICamera>();
		this.StageBase = GameObject.Find("StageBase");
		// The "Bg0" + (i + 1) pattern only names Bg01 to Bg09, which fits the nine-element array.
		for (int i = 0; i < this.StageSet.Length; i++)
		{
			this.StageSet[i] = this.StageBase.transform.Find("Bg0" + (i + 1)).gameObject;
		}
		// State 0 is forced here before TempCenterPos is read, so Bg01 is taken as the current,
		// centred background.
		StageStat.Stage.SetStageState(0);
		this.StagetState = StageStat.Stage.GetStageState();
		this.TempCenterPos = GameObject.Find("Bg01").transform.localPosition;
		// int.Parse throws if the scene name after its first two characters is not a plain number.
		this.StageNum = int.Parse(Application.loadedLevelName.Substring(2));
		this.StageNameLabel = GameObject.Find("LocationLabel").GetComponent<UILabel>();
		this.stage_gimmic = GameObject.Find("Gimmic");
		this.child_num = this.stage_gimmic.transform.childCount;
		this.stage_gimmic_obj = new GameObject[this.child_num];
		this.gimmic_pos = new Vector3[this.child_num];
		// Saves every gimmick's start position before any close-up moves it. The close paths
		// restore from this array.
		for (int j = 0; j < this.child_num; j++)
		{
			this.stage_gimmic_obj[j] = this.stage_gimmic.transform.GetChild(j).gameObject;
			this.gimmic_pos[j] = this.stage_gimmic_obj[j].transform.position;
		}
		this.UpscreenCloseBtn = GameObject.Find("UpscreenCloseBtn");
		this.BtnTapObj = GameObject.Find("Btn_Tap");
		this.TextCloseBtn = GameObject.Find("Btn_TextClose");
		this.ItemSelectMode = 1;
		// Slot n (1-based) pairs the frame "UseItemBox" + n with the icon "UseItem" + n.
		for (int k = 0; k < this.ItemUseFocus.Length; k++)
		{
			this.ItemUseFocus[k] = GameObject.Find("UseItemBox" + (k + 1)).GetComponent<UISprite>();
			this.UseItemSprite[k] = GameObject.Find("UseItem" + (k + 1)).GetComponent<UISprite>();
		}
		this.UiBtn[0] = GameObject.Find("Btn_Left").GetComponent<UISprite>();
		this.UiBtn[1] = GameObject.Find("Btn_Right").GetComponent<UISprite>();
		this.UiBtn[2] = GameObject.Find("Btn_In").GetComponent<UISprite>();
		this.ToolBar = GameObject.Find("ToolBar");
		this.TopToolBar = GameObject.Find("TopToolbarAnchor");
		this.BottomToolBar = GameObject.Find("BottomToolbarAnchor");
		this.Menu = this.ToolBar.transform.Find("MenuAnchor").gameObject;
		this.MenuBtn = GameObject.Find("Btn_Menu").GetComponent<UISprite>();
		this.BtnClose = this.Menu.transform.Find("Menu_TopBase/Btn_MenuClose").GetComponent<UISprite>();
		this.MenuStNum_sprt = this.Menu.transform.Find("Menu_TopBase/Menu_StNum").gameObject.GetComponent<UISprite>();
		// Stage numbers below 10 get a leading zero: stage 7 uses "stage_num_07" and stage 10 uses
		// "stage_num_10".
		if (this.StageNum < 10)
		{
			this.MenuStNum_sprt.spriteName = "stage_num_0" + this.StageNum;
		}
		else if (this.StageNum > 9)
		{
			this.MenuStNum_sprt.spriteName = "stage_num_" + this.StageNum;
		}
		this.Joint = this.ToolBar.transform.Find("JointAnchor").gameObject;
		this.JointStNum_sprt = this.Joint.transform.Find("Joint_TopBase/Joint_StNum").gameObject.GetComponent<UISprite>();
		if (this.StageNum < 10)
		{
			this.JointStNum_sprt.spriteName = "stage_num_0" + this.StageNum;
		}
		else if (this.StageNum > 9)
		{
			this.JointStNum_sprt.spriteName = "stage_num_" + this.StageNum;
		}
		this.NewFadein = GameObject.Find("NewFadeinAnime");
		this.Tk2dFadeCollider = GameObject.Find("Tk2dFadeCollider");
		this.fade = GameObject.Find("FadeBg").GetComponent<UISprite>();
		this.fadetime = Random.Range(0.8f, 1.3f);
		this.TextLabel = GameObject.Find("TextLabel").GetComponent<UILabel>();
		this.TextFrame = GameObject.Find("TextFrame");
		this.ReviewDispNum = PlayerPrefs.GetInt("reviewdisp", 0);
		this.StorURL = PlayerPrefs.GetString("reviewurl", "http://store.example/review");
		this.email = "support@mail.example";
		this.subject = "Room West：不具合報告";
		this.subject = WWW.EscapeURL(this.subject).Replace("+", "%20");
		this.subject += "ver102";
		this.TelmerexURL = "http://publisher.example/";
		this.GameOver_obj = this.ToolBar.transform.Find("OverAnchor").gameObject;
		this.Blood[0] = this.GameOver_obj.transform.Find("Over_Blood_01").gameObject.GetComponent<UISprite>();
		this.Blood[1] = this.GameOver_obj.transform.Find("Over_Blood_02").gameObject.GetComponent<UISprite>();
		this.Blood[2] = this.GameOver_obj.transform.Find("Over_Blood_03").gameObject.GetComponent<UISprite>();
		this.Over_Deco = this.GameOver_obj.transform.Find("Over_LogoBase").gameObject.GetComponent<UISprite>();
		this.Over_Logo = this.Over_Deco.transform.Find("Over_Logo").gameObject.GetComponent<UISprite>();
		this.Over_BottomBtn = this.GameOver_obj.transform.Find("Over_BottomBase").gameObject;
		// End_Logo and ResultBottunAnchor are only looked up on stage 10, so GameOver's Bad_flg
		// branch needs that stage.
		if (this.StageNum == 10)
		{
			this.End_Logo = this.GameOver_obj.transform.Find("End_Logo").gameObject.GetComponent<UISprite>();
			this.ResultBottunAnchor = this.ToolBar.transform.Find("ResultBottunAnchor").gameObject;
		}
		this.Bg01_doll = GameObject.Find("Bg01").GetComponent<Animation>();
		this.Bg07_doll = GameObject.Find("Bg07").GetComponent<Animation>();
		this.Bg02_drawer = GameObject.Find("Bg02").GetComponent<Animation>();
		this.Living_L_Shelf_Open = GameObject.Find("Living_L_Shelf_Open").GetComponent<tk2dSprite>();
		this.Living_R_Drawer = GameObject.Find("Living_R_Drawer").GetComponent<tk2dSprite>();
		this.Room_Kitchin_Drawer = GameObject.Find("Room_Kitchin_Drawer").GetComponent<tk2dSprite>();
		// Zombie sprites, the red screen and the close-up zombies are only looked up from stage 5
		// on. The zombie code is reached through the StageNum >= 5 check in the move methods.
		if (this.StageNum >= 5)
		{
			this.Bg01_Zombie_01 = GameObject.Find("Bg01_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg01_Zombie_02 = GameObject.Find("Bg01_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg02_Zombie_01 = GameObject.Find("Bg02_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg02_Zombie_02 = GameObject.Find("Bg02_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg03_Zombie_01 = GameObject.Find("Bg03_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg03_Zombie_02 = GameObject.Find("Bg03_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg04_Zombie_01 = GameObject.Find("Bg04_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg04_Zombie_02 = GameObject.Find("Bg04_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg05_Zombie_01 = GameObject.Find("Bg05_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg05_Zombie_02 = GameObject.Find("Bg05_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg07_Zombie_01 = GameObject.Find("Bg07_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg07_Zombie_02 = GameObject.Find("Bg07_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg08_Zombie_01 = GameObject.Find("Bg08_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg08_Zombie_02 = GameObject.Find("Bg08_Zombie_02").GetComponent<tk2dSprite>();
			this.Bg06_Zombie_01 = GameObject.Find("Bg06_Zombie_01").GetComponent<tk2dSprite>();
			this.Bg06_Zombie_02 = GameObject.Find("Bg06_Zombie_02").GetComponent<tk2dSprite>();
			this.Room_Witch_Sword = GameObject.Find("Room_Witch_Sword").GetComponent<tk2dSprite>();
			this.RedScreen_sprt = GameObject.Find("RedScreen").GetComponent<tk2dSprite>();
			this.RedScreen_Collider = GameObject.Find("RedScreen_Collider");
			this.Zombie_01_up = GameObject.Find("Zombie_01_up").GetComponent<tk2dSprite>();
			this.Zombie_02_up = GameObject.Find("Zombie_02_up").GetComponent<tk2dSprite>();
		}
		this.zombie_damage = GameObject.Find("Room_Witch").GetComponent<Animation>();
		this.clearbtn = GameObject.Find("btn_clear").GetComponent<tk2dSprite>();
		// Collections 1 to 9 are found with a zero-padded name. Collection 10 is found on its own
		// because "Collection_0" + 10 would not match.
		for (int l = 0; l < 9; l++)
		{
			this.Collection[l] = GameObject.Find("Collection_0" + (l + 1)).GetComponent<tk2dSprite>();
		}
		this.Collection[9] = GameObject.Find("Collection_10").GetComponent<tk2dSprite>();
	}

	private void Start()
	{
		// Shows the lower banner. Close-ups and the menu later switch between this banner and its
		// "UP" version.
		AdManager.Instance.NendBannerShow("下段バナー");
		// Hides the close buttons and text frame a moment after Start. They had to be active for
		// Awake's Find calls.
		this.Invoke("ActiveFalse", 0.001f);
		// StageSetUp runs before CollectionSet, and both run before the hint view gets the stage
		// number.
		this.StageSetUp();
		this.CollectionSet();
		this.HM.Init(this.StageNum);
	}

	private void Update()
	{
		// One 3D raycast per click, using the main camera. The first collider hit gives the name
		// that every branch below compares.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity))
			{
				// While a zombie is active, gimmick close-ups and item pickups are skipped. The
				// clear button, hint close and UpScreenGimmic still run.
				if (!this.system_mode)
				{
					for (int i = 0; i < this.child_num; i++)
					{
						// The loop does not break after a match, so a click opens the close-up
						// once for each gimmick child with that name.
						if (raycastHit.transform.name == this.stage_gimmic_obj[i].name)
						{
							this.UpScreen(raycastHit.transform.name);
						}
					}
					// Names like "Item12" go to ItemGet(12). The length check makes sure at least
					// one character follows "Item", and int.Parse throws if the rest is not
					// numeric.
					if (raycastHit.transform.name.Length >= 5 && raycastHit.transform.name.Substring(0, 4) == "Item")
					{
						this.IM.ItemGet(int.Parse(raycastHit.transform.name.Substring(4)));
					}
				}
				if (raycastHit.transform.name == "btn_clear")
				{
					this.clear_tap = true;
					this.StartCoroutine("StageClear");
				}
				if (raycastHit.transform.name == "HintCloseBtn")
				{
					this.GoHintClose();
				}
				// Every hit name comes here, including names already handled above. UpScreenGimmic
				// ignores names it does not know, apart from passing them to GimmicAction.
				this.UpScreenGimmic(raycastHit.transform.name);
			}
			// A 2D overlap test through the UI camera at the same point. A hit is only printed.
			Collider2D collider2D = Physics2D.OverlapPoint(this.UiCamera.camera.ScreenToWorldPoint(Input.mousePosition));
			if (collider2D)
			{
				print("2D Hit Name =======" + collider2D.transform);
			}
		}
		if (this.timer_on)
		{
			this.Timer();
		}
	}

	public void GoHome()
	{
		AudioController.Play("btn_tap");
		this.SceneMove("title");
		if (AdManager.IsAd)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
	}

	/// <summary>
	/// Enabling the full-screen fade collider while the menu is open takes clicks meant for the 2D
	/// scene objects behind it.
	/// </summary>
	public void GoMenuOpen()
	{
		AudioController.Play("btn_tap");
		this.Tk2dFadeCollider.collider.enabled = true;
		this.paused = true;
		this.MenuOn();
	}

	public void GoMenuClose()
	{
		AudioController.Play("close");
		this.Tk2dFadeCollider.collider.enabled = false;
		this.paused = false;
		this.MenuOff();
	}

	public void GoHintOpen()
	{
		AudioController.Play("btn_tap");
		this.HintOn();
		this.Menu.SetActive(false);
	}

	/// <summary>
	/// The menu's close button is disabled here, and MenuRate turns it back on 0.5 seconds later. A
	/// click right after closing the hint cannot also close the menu.
	/// </summary>
	public void GoHintClose()
	{
		AudioController.Play("close");
		this.BtnClose.collider2D.enabled = false;
		this.HintOff();
		this.Menu.SetActive(true);
		this.Invoke("MenuRate", 0.5f);
	}

	private void MenuRate()
	{
		this.BtnClose.collider2D.enabled = true;
	}

	public void GoOpening()
	{
		AudioController.Play("btn_tap");
		Application.LoadLevel("Opening");
	}

	/// <summary>
	/// SceneMove starts the fade; the rectangle ad is only hidden when ads are on.
	/// </summary>
	public void GoNext()
	{
		AudioController.Play("btn_tap");
		this.SceneMove("next");
		if (AdManager.IsAd)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
	}

	public void GoRetry()
	{
		AudioController.Play("btn_tap");
		this.SceneMove("retry");
		if (AdManager.IsAd)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
	}

	public void GoSelect()
	{
		AudioController.Play("btn_tap");
		this.SceneMove("StageSelect");
		if (AdManager.IsAd)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
	}

	public void GoReview()
	{
		AudioController.Play("btn_tap");
		this.Review("Review");
	}

	public void GoReport()
	{
		AudioController.Play("btn_tap");
		this.Review("Report");
	}

	public void GoTelmerex()
	{
		AudioController.Play("btn_tap");
		Application.OpenURL(this.TelmerexURL);
	}

	public void GoCollection()
	{
		AudioController.Play("btn_tap");
		Application.LoadLevel("st26");
	}

	private void ScaleUpStat(bool stat)
	{
	}

	/// <summary>
	/// Stages 3, 5, 7 and 9 start in the middle corridor. Stages 4, 6, 8 and 10 start in their own
	/// rooms. Any other number, including 1 and 2, starts in the left living room with its doll
	/// animation playing.
	/// </summary>
	private void StageSetUp()
	{
		switch (this.StageNum)
		{
			case 3:
			{
				this.StageWarp("Bg03");
				break;
			}
			case 4:
			{
				this.StageWarp("Bg06");
				break;
			}
			case 5:
			{
				this.StageWarp("Bg03");
				break;
			}
			case 6:
			{
				this.StageWarp("Bg07");
				this.Bg07_doll.Play("room_kitchin_doll");
				break;
			}
			case 7:
			{
				this.StageWarp("Bg03");
				break;
			}
			case 8:
			{
				this.StageWarp("Bg08");
				break;
			}
			case 9:
			{
				this.StageWarp("Bg03");
				break;
			}
			case 10:
			{
				this.StageWarp("Bg09");
				break;
			}
			default:
			{
				this.StageWarp("Bg01");
				this.Bg01_doll.Play("living_l_doll");
				Debug.Log("Stage Load Default");
				break;
			}
		}
	}

	/// <summary>
	/// Jumps straight to a room by background name. It sets the room state, swaps backgrounds, sets
	/// the three navigation buttons and FloorNum, and writes the room label. Names not handled here
	/// change nothing.
	/// </summary>
	public void StageWarp(string StageName)
	{
		if (StageName != null)
		{
			// Bg01 is state 0 (floor 0). Bg03 is state 2, Bg06 is 5, Bg07 is 6, Bg08 is 7 and Bg09
			// is 8. The states of Bg03 and above match their StageSet index.
			if (StageName == "Bg01")
			{
				// The old state has to be read before SetStageState overwrites it, or StageMove
				// could not send the old background away.
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(0);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = true;
				this.UiBtn[2].enabled = false;
				this.FloorNum = 0;
				this.StageNameLabel.text = "リビング・左";
				return;
			}
			else if (StageName == "Bg03")
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(2);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = true;
				this.UiBtn[1].enabled = true;
				this.UiBtn[2].enabled = true;
				this.FloorNum = 1;
				this.StageNameLabel.text = "廊下・中央";
				return;
			}
			else if (StageName == "Bg06")
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(5);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = false;
				this.UiBtn[2].enabled = true;
				this.FloorNum = 2;
				this.StageNameLabel.text = "魔女の部屋";
				return;
			}
			else if (StageName == "Bg07")
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(6);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = false;
				this.UiBtn[2].enabled = true;
				this.FloorNum = 2;
				this.StageNameLabel.text = "調理部屋";
				return;
			}
			else if (StageName == "Bg08")
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(7);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = false;
				this.UiBtn[2].enabled = true;
				this.FloorNum = 2;
				this.StageNameLabel.text = "倉庫";
				return;
			}
			else if (StageName == "Bg09")
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				StageStat.Stage.SetStageState(8);
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = false;
				this.UiBtn[2].enabled = true;
				this.FloorNum = 2;
				this.StageNameLabel.text = "秘密の部屋";
				return;
			}
		}
	}

	/// <summary>
	/// Walks one room right within the current floor. Floor 0 goes from state 0 to 1. Floor 1 goes
	/// from 3 to 2 and from 2 to 4. Other states only log an error.
	/// </summary>
	public void RightMove()
	{
		AudioController.Play("btn_tap");
		if (this.FloorNum == 0 && !this.ScaleUp)
		{
			this.PrevStageState = StageStat.Stage.GetStageState();
			// Walking away from state 0 stops the left-room doll animation. LeftMove and
			// CenterMove restart it when they return to state 0.
			if (this.StagetState == 0)
			{
				this.StageNameLabel.text = "リビング・右";
				this.Bg01_doll.Stop("living_l_doll");
				StageStat.Stage.SetStageState(1);
				this.StagetState = StageStat.Stage.GetStageState();
				this.UiBtn[0].enabled = true;
				this.UiBtn[1].enabled = false;
				this.UiBtn[2].enabled = false;
			}
			else
			{
				Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
			}
			// StageMove still runs after an error. With the state unchanged, the swap moves the
			// current background onto itself and then to the centre.
			this.StagetState = StageStat.Stage.GetStageState();
			this.StageMove(this.PrevStageState);
		}
		if (this.FloorNum == 1 && !this.ScaleUp)
		{
			this.PrevStageState = StageStat.Stage.GetStageState();
			switch (this.StagetState)
			{
				case 3:
				{
					this.StageNameLabel.text = "廊下・中央";
					StageStat.Stage.SetStageState(2);
					// In this branch only the buttons that change are set. Right stays enabled,
					// because states 2 and 3 both allow moving right.
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = true;
					this.UiBtn[2].enabled = true;
					break;
				}
				case 2:
				{
					this.StageNameLabel.text = "廊下・右";
					StageStat.Stage.SetStageState(4);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[1].enabled = false;
					this.UiBtn[2].enabled = false;
					break;
				}
				default:
				{
					Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
					break;
				}
			}
			this.StagetState = StageStat.Stage.GetStageState();
			this.StageMove(this.PrevStageState);
		}
		// From stage 5, every move, including one that was ignored or hit an error, counts toward
		// the zombie roll or the chase.
		if (this.StageNum >= 5)
		{
			this.ZombieSystem();
		}
		// Checked after ZombieSystem, so the move that first makes a zombie appear also places it
		// in the room just entered.
		if (this.system_mode)
		{
			this.ZombieStalker();
		}
	}

	/// <summary>
	/// Mirror of RightMove: floor 0 goes from state 1 to 0, and floor 1 goes from 2 to 3 and from 4
	/// to 2.
	/// </summary>
	public void LeftMove()
	{
		AudioController.Play("btn_tap");
		if (this.FloorNum == 0 && !this.ScaleUp)
		{
			this.PrevStageState = StageStat.Stage.GetStageState();
			if (this.StagetState == 1)
			{
				this.StageNameLabel.text = "リビング・左";
				this.Bg01_doll.Play("living_l_doll");
				StageStat.Stage.SetStageState(0);
				this.StagetState = StageStat.Stage.GetStageState();
				this.UiBtn[0].enabled = false;
				this.UiBtn[1].enabled = true;
				this.UiBtn[2].enabled = false;
			}
			else
			{
				Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
			}
			this.StagetState = StageStat.Stage.GetStageState();
			this.StageMove(this.PrevStageState);
		}
		if (this.FloorNum == 1 && !this.ScaleUp)
		{
			this.PrevStageState = StageStat.Stage.GetStageState();
			switch (this.StagetState)
			{
				case 2:
				{
					this.StageNameLabel.text = "廊下・左";
					StageStat.Stage.SetStageState(3);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = false;
					this.UiBtn[2].enabled = false;
					break;
				}
				case 4:
				{
					this.StageNameLabel.text = "廊下・中央";
					StageStat.Stage.SetStageState(2);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[1].enabled = true;
					this.UiBtn[2].enabled = true;
					break;
				}
				default:
				{
					Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
					break;
				}
			}
			this.StagetState = StageStat.Stage.GetStageState();
			this.StageMove(this.PrevStageState);
		}
		if (this.StageNum >= 5)
		{
			this.ZombieSystem();
		}
		if (this.system_mode)
		{
			this.ZombieStalker();
		}
	}

	/// <summary>
	/// Walks back out. From the middle corridor (state 2) it returns to the left living room and
	/// floor 0. From a floor-2 room it returns to the corridor side its door is on: states 5 and 8
	/// go to 3, states 6 and 7 go to 4.
	/// </summary>
	public void CenterMove()
	{
		AudioController.Play("btn_tap");
		// The floor-1 check comes first. A move that sets FloorNum to 0 here does not fall through
		// into the floor-2 branch.
		if (this.FloorNum == 1)
		{
			if (!this.ScaleUp)
			{
				this.PrevStageState = StageStat.Stage.GetStageState();
				if (this.StagetState == 2)
				{
					this.StageNameLabel.text = "リビング・左";
					this.Bg01_doll.Play("living_l_doll");
					StageStat.Stage.SetStageState(0);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = false;
					this.UiBtn[1].enabled = true;
					this.UiBtn[2].enabled = false;
					this.FloorNum = 0;
				}
				else
				{
					Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
				}
				this.StagetState = StageStat.Stage.GetStageState();
				this.StageMove(this.PrevStageState);
			}
		}
		else if (this.FloorNum == 2 && !this.ScaleUp)
		{
			this.PrevStageState = StageStat.Stage.GetStageState();
			switch (this.StagetState)
			{
				case 5:
				{
					this.StageNameLabel.text = "廊下・左";
					StageStat.Stage.SetStageState(3);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = false;
					this.UiBtn[1].enabled = true;
					this.UiBtn[2].enabled = false;
					this.FloorNum = 1;
					break;
				}
				case 8:
				{
					this.StageNameLabel.text = "廊下・左";
					StageStat.Stage.SetStageState(3);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = false;
					this.UiBtn[1].enabled = true;
					this.UiBtn[2].enabled = false;
					this.FloorNum = 1;
					break;
				}
				case 6:
				{
					this.StageNameLabel.text = "廊下・右";
					this.Bg07_doll.Stop("room_kitchin_doll");
					StageStat.Stage.SetStageState(4);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = true;
					this.UiBtn[1].enabled = false;
					this.UiBtn[2].enabled = false;
					this.FloorNum = 1;
					break;
				}
				case 7:
				{
					this.StageNameLabel.text = "廊下・右";
					StageStat.Stage.SetStageState(4);
					this.StagetState = StageStat.Stage.GetStageState();
					this.UiBtn[0].enabled = true;
					this.UiBtn[1].enabled = false;
					this.UiBtn[2].enabled = false;
					this.FloorNum = 1;
					break;
				}
				default:
				{
					Debug.Log("Stage Load Error ----> Staget = " + this.StagetState);
					break;
				}
			}
			this.StagetState = StageStat.Stage.GetStageState();
			this.StageMove(this.PrevStageState);
		}
		if (this.StageNum >= 5)
		{
			this.ZombieSystem();
		}
		if (this.system_mode)
		{
			this.ZombieStalker();
		}
	}

	/// <summary>
	/// Swaps two backgrounds: the old one takes the spot where the new one was waiting, and the new
	/// one moves to the centre. Going from state 0 to 1 puts Bg01 at Bg02's old spot and Bg02 at
	/// TempCenterPos.
	/// </summary>
	private void StageMove(int prevstage)
	{
		if (!this.slide_on_flag)
		{
			this.StageSet[prevstage].transform.localPosition = this.StageSet[this.StagetState].transform.localPosition;
			this.StageSet[this.StagetState].transform.localPosition = this.TempCenterPos;
		}
	}

	private void SelectMode(int SelectMode)
	{
		this.ItemSelectMode = SelectMode;
	}

	/// <summary>
	/// ItemFrame is 1 to 4. After the selection step, the slot's current atlas sprite name is sent
	/// to the Manager as UseItem, so the message goes out on every tap, whichever branch ran.
	/// </summary>
	private void UseItemFrame(int ItemFrame)
	{
		switch (this.ItemSelectMode)
		{
			case 1:
			{
				this.SingleItemSelect(ItemFrame);
				break;
			}
			case 2:
			{
				this.SingleItemSelect(ItemFrame);
				break;
			}
			case 3:
			{
				this.SingleItemSelect(ItemFrame);
				break;
			}
			case 4:
			{
				this.SingleItemSelect(ItemFrame);
				break;
			}
			default:
			{
				this.MultipleItemSelect(ItemFrame);
				break;
			}
		}
		this.Manager.SendMessage("UseItem", this.UseItemSprite[ItemFrame - 1].GetAtlasSprite().name);
	}

	private void MultipleItemSelect(int ItemFrame)
	{
	}

	/// <summary>
	/// Three-step tap cycle per slot. The first tap selects the slot and clears any other
	/// selection. The second opens the item close-up. The third deselects it. For slot 2: tap 1
	/// sets ItemPush[1]; tap 2 finds ItemPush[1] set and ItemUp[1] not set, so it opens the
	/// close-up and sets ItemUp[1]; tap 3 finds no slot pushed without being up, so the last block
	/// clears the slot.
	/// </summary>
	private void SingleItemSelect(int ItemFrame)
	{
		if (!this.ItemPush[ItemFrame - 1])
		{
			AudioController.Play("item_useon");
			for (int i = 0; i < this.ItemUseFocus.Length; i++)
			{
				// Every other selected slot is turned off, and the Manager is told to drop that
				// item's use flag. Only one slot stays selected.
				if (this.ItemUseFocus[i].GetAtlasSprite().name == "item_box_on" && i != ItemFrame - 1)
				{
					this.ItemUseFocus[i].spriteName = "item_box_off";
					this.ItemPush[i] = false;
					this.ItemUp[i] = false;
					this.Manager.SendMessage("ItemUseFlgOff", this.UseItemSprite[i].GetAtlasSprite().name);
				}
			}
			this.ItemUseFocus[ItemFrame - 1].spriteName = "item_box_on";
			this.ItemPush[ItemFrame - 1] = true;
			return;
		}
		// Runs when the tapped slot is pushed and any slot is pushed but not yet up. The other
		// slots were cleared on the first tap, so in practice this is the tapped slot.
		if (this.ItemPush[0] && !this.ItemUp[0] || this.ItemPush[1] && !this.ItemUp[1] || this.ItemPush[2] && !this.ItemUp[2] || this.ItemPush[3] && !this.ItemUp[3])
		{
			this.ItemUpScreen(this.UseItemSprite[ItemFrame - 1].GetAtlasSprite().name);
			for (int j = 0; j < this.ItemUseFocus.Length; j++)
			{
				if (this.ItemUseFocus[j].GetAtlasSprite().name == "item_box_on" && j != ItemFrame - 1)
				{
					this.ItemUseFocus[j].spriteName = "item_box_off";
					this.ItemPush[j] = false;
					this.ItemUp[j] = false;
					this.Manager.SendMessage("ItemUseFlgOff", this.UseItemSprite[j].GetAtlasSprite().name);
				}
			}
			this.ItemUseFocus[ItemFrame - 1].spriteName = "item_box_on";
			this.ItemUp[ItemFrame - 1] = true;
			this.ItemPush[ItemFrame - 1] = true;
			return;
		}
		if (this.ItemPush[0] && this.ItemUp[0] || this.ItemPush[1] && this.ItemUp[1] || this.ItemPush[2] && this.ItemUp[2] || this.ItemPush[3] && this.ItemUp[3])
		{
			AudioController.Play("item_useoff");
			this.ItemUseFocus[ItemFrame - 1].spriteName = "item_box_off";
			this.ItemPush[ItemFrame - 1] = false;
			this.ItemUp[ItemFrame - 1] = false;
			// After deselecting, the flags of every visible unselected slot are cleared too. No
			// stale push or up state stays behind on empty frames.
			for (int k = 0; k < this.ItemUseFocus.Length; k++)
			{
				if (this.ItemUseFocus[k].GetAtlasSprite().name == "item_box_off" && this.UseItemSprite[k].enabled)
				{
					this.ItemPush[k] = false;
					this.ItemUp[k] = false;
				}
			}
		}
	}

	/// <summary>
	/// Turns off a selected slot and hides its icon. Then it clears the flags of all visible
	/// unselected slots.
	/// </summary>
	private void FrameChange(int ItemFrame)
	{
		if (this.ItemUseFocus[ItemFrame - 1].GetAtlasSprite().name == "item_box_on")
		{
			this.ItemUseFocus[ItemFrame - 1].spriteName = "item_box_off";
			this.ItemPush[ItemFrame - 1] = false;
			this.ItemUp[ItemFrame - 1] = false;
			this.UseItemSprite[ItemFrame - 1].enabled = false;
		}
		for (int i = 0; i < this.ItemUseFocus.Length; i++)
		{
			if (this.ItemUseFocus[i].GetAtlasSprite().name == "item_box_off" && this.UseItemSprite[i].enabled)
			{
				this.UseItemSprite[i].enabled = true;
				this.ItemPush[i] = false;
				this.ItemUp[i] = false;
			}
		}
	}

	/// <summary>
	/// While any visible slot is selected, turns off the colliders of the other visible slots, so
	/// they cannot be tapped.
	/// </summary>
	private void ItemGetCheck()
	{
		for (int i = 0; i < this.ItemUseFocus.Length; i++)
		{
			if (this.ItemUseFocus[i].GetAtlasSprite().name == "item_box_on" && this.UseItemSprite[i].enabled)
			{
				for (int j = 0; j < this.ItemUseFocus.Length; j++)
				{
					if (this.ItemUseFocus[j].GetAtlasSprite().name == "item_box_off" && this.UseItemSprite[j].enabled)
					{
						this.UseItemSprite[j].collider.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens a gimmick close-up: it switches to the "UP" banner, hides the navigation buttons,
	/// shows the close button and moves the named gimmick to the centre's x and y, keeping its own
	/// z. The flag is set even when a close-up is already open, but the rest only runs when the
	/// slot is empty.
	/// </summary>
	public void UpScreen(string UpScreenName)
	{
		AudioController.Play("upscreen");
		AdManager.Instance.NendBannerShow("下段バナーUP");
		AdManager.Instance.NendBannerHide("下段バナー");
		this.UpscreenOn_flg = true;
		if (this.UpScreenNameString == string.Empty)
		{
			this.UpscreenCloseBtn.SetActive(true);
			this.UpScreenNameString = UpScreenName;
			this.BackBtnStr = UpScreenName;
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = false;
			this.ScaleUpStat(false);
			for (int i = 0; i < this.stage_gimmic_obj.Length; i++)
			{
				if (UpScreenName == this.stage_gimmic_obj[i].name)
				{
					this.stage_gimmic_obj[i].transform.position = new Vector3(this.TempCenterPos.x, this.TempCenterPos.y, this.stage_gimmic_obj[i].transform.position.z);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same as UpScreen, but for text close-ups. It shows the character face, leaves the close
	/// button alone, and uses the z saved in Awake for the centred object.
	/// </summary>
	public void TextUp(string UpScreenName)
	{
		AudioController.Play("upscreen");
		AdManager.Instance.NendBannerShow("下段バナーUP");
		AdManager.Instance.NendBannerHide("下段バナー");
		this.TextscreenOn_flg = true;
		if (this.UpScreenNameString == string.Empty)
		{
			this.UpScreenNameString = UpScreenName;
			this.CM.CharaFaceOn();
			this.BackBtnStr = UpScreenName;
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = false;
			this.ScaleUpStat(false);
			for (int i = 0; i < this.stage_gimmic_obj.Length; i++)
			{
				if (UpScreenName == this.stage_gimmic_obj[i].name)
				{
					this.stage_gimmic_obj[i].transform.position = new Vector3(this.TempCenterPos.x, this.TempCenterPos.y, this.gimmic_pos[i].z);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Closes whatever close-up is recorded in UpScreenNameString.
	/// </summary>
	public void PreBackBtn()
	{
		AudioController.Play("close");
		this.BackBtnOnMouseDown(this.UpScreenNameString);
	}

	/// <summary>
	/// Shows the lower banner again and clears the three screen flags. It restores the navigation
	/// buttons for the current room state with the same pattern StageWarp and the move methods use,
	/// then returns the named gimmick to its saved position and empties the slot.
	/// </summary>
	public void BackBtnOnMouseDown(string BackBtnName)
	{
		AdManager.Instance.NendBannerShow("下段バナー");
		AdManager.Instance.NendBannerHide("下段バナーUP");
		this.UpscreenOn_flg = false;
		this.ItemscreenOn_flg = false;
		this.TextscreenOn_flg = false;
		// States 5 to 8 all show only the in/centre button, because from those rooms the only way
		// out is CenterMove.
		if (this.StagetState == 0)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = true;
			this.UiBtn[2].enabled = false;
		}
		else if (this.StagetState == 1)
		{
			this.UiBtn[0].enabled = true;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = false;
		}
		else if (this.StagetState == 2)
		{
			this.UiBtn[0].enabled = true;
			this.UiBtn[1].enabled = true;
			this.UiBtn[2].enabled = true;
		}
		else if (this.StagetState == 3)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = true;
			this.UiBtn[2].enabled = false;
		}
		else if (this.StagetState == 4)
		{
			this.UiBtn[0].enabled = true;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = false;
		}
		else if (this.StagetState == 5)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = true;
		}
		else if (this.StagetState == 6)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = true;
		}
		else if (this.StagetState == 7)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = true;
		}
		else if (this.StagetState == 8)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = true;
		}
		this.ScaleUpStat(true);
		this.UpscreenCloseBtn.SetActive(false);
		this.CM.CharaFaceOff();
		for (int i = 0; i < this.stage_gimmic_obj.Length; i++)
		{
			if (BackBtnName == this.stage_gimmic_obj[i].name)
			{
				this.stage_gimmic_obj[i].transform.position = this.gimmic_pos[i];
				this.UpScreenNameString = string.Empty;
				break;
			}
		}
	}

	/// <summary>
	/// Closes a close-up after an item pickup. Unlike BackBtnOnMouseDown, it turns on all three
	/// navigation buttons whatever the room is, and does not touch banners, flags or the character
	/// face.
	/// </summary>
	public void ItemGetUpBack(string BackBtnName)
	{
		this.UiBtn[0].enabled = true;
		this.UiBtn[1].enabled = true;
		this.UiBtn[2].enabled = true;
		this.ScaleUpStat(true);
		this.UpscreenCloseBtn.SetActive(false);
		for (int i = 0; i < this.stage_gimmic_obj.Length; i++)
		{
			if (BackBtnName == this.stage_gimmic_obj[i].name)
			{
				this.stage_gimmic_obj[i].transform.position = this.gimmic_pos[i];
				this.UpScreenNameString = string.Empty;
				break;
			}
		}
	}

	/// <summary>
	/// Opens the item close-up for the given icon name. It enables the close button's 2D collider
	/// and has the character say the line for that item. The gimmick search only moves an object
	/// whose name matches the icon name.
	/// </summary>
	public void ItemUpScreen(string UpScreenName)
	{
		AudioController.Play("upscreen");
		this.ItemscreenOn_flg = true;
		if (this.UpScreenNameString == string.Empty)
		{
			this.UiBtn[0].enabled = false;
			this.UiBtn[1].enabled = false;
			this.UiBtn[2].enabled = false;
			this.UpscreenCloseBtn.SetActive(true);
			this.UpscreenCloseBtn.collider2D.enabled = true;
			this.UpScreenNameString = UpScreenName;
			this.BackBtnStr = this.UpScreenNameString;
			this.CM.SerifuChange(UpScreenName);
			this.ScaleUpStat(false);
			for (int i = 0; i < this.stage_gimmic_obj.Length; i++)
			{
				if (UpScreenName == this.stage_gimmic_obj[i].name)
				{
					this.stage_gimmic_obj[i].transform.position = new Vector3(this.TempCenterPos.x, this.TempCenterPos.y, this.gimmic_pos[i].z);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides the bottom banner and shows the rectangle ad when ads are on, then replaces both
	/// toolbars with the menu. The AdManager check guards against a missing singleton.
	/// </summary>
	public void MenuOn()
	{
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
			if (AdManager.IsAd)
			{
				Singleton<AdManager>.Instance.RectangleShow(string.Empty);
			}
		}
		this.Menu.SetActive(true);
		this.TopToolBar.SetActive(false);
		this.BottomToolBar.SetActive(false);
	}

	/// <summary>
	/// Reverses MenuOn, but shows the "UP" banner rather than the plain lower banner.
	/// </summary>
	public void MenuOff()
	{
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.NendBannerShow("下段バナーUP");
			if (AdManager.IsAd)
			{
				Singleton<AdManager>.Instance.RectangleHide(string.Empty);
			}
		}
		this.Menu.SetActive(false);
		this.TopToolBar.SetActive(true);
		this.BottomToolBar.SetActive(true);
	}

	/// <summary>
	/// Hides the whole toolbar, menu included, while the hint view is shown. GoHintOpen then turns
	/// the menu object off as well.
	/// </summary>
	public void HintOn()
	{
		this.HM.Show();
		this.ToolBar.SetActive(false);
		if (AdManager.IsAd)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
	}

	public void HintOff()
	{
		this.HM.Hide();
		this.ToolBar.SetActive(true);
		if (AdManager.IsAd)
		Singleton<AdManager>.Instance.RectangleShow(string.Empty);
	}

	/// <summary>
	/// Turns a destination name into the number passed to the fade object's Fadeout message. Names
	/// not listed here start no fade.
	/// </summary>
	private void SceneMove(string where)
	{
		if (where != null)
		{
			if (where == "retry")
			{
				this.NewFadein.SendMessage("Fadeout", 1);
			}
			else if (where == "StageSelect")
			{
				this.NewFadein.SendMessage("Fadeout", 3);
			}
			else if (where == "next")
			{
				this.NewFadein.SendMessage("Fadeout", 2);
			}
			else if (where == "title")
			{
				this.NewFadein.SendMessage("Fadeout", 5);
			}
		}
	}

	/// <summary>
	/// "Review" and "PopUpReview" both open the store page. The first time, they also set ReviewFin
	/// to 1, and the pop-up version hides the pop-up as well. "Report" opens a mail link using the
	/// subject escaped in Awake.
	/// </summary>
	private void Review(string menu)
	{
		if (menu != null)
		{
			if (menu == "PopUpReview")
			{
				if (PlayerPrefs.GetInt("ReviewFin") != 1)
				{
					PlayerPrefs.SetInt("ReviewFin", 1);
					this.ReviewPopUpObj.SetActive(false);
					Application.OpenURL(this.StorURL);
				}
				else if (PlayerPrefs.GetInt("ReviewFin") == 1)
				{
					Application.OpenURL(this.StorURL);
				}
			}
			else if (menu == "Review")
			{
				if (PlayerPrefs.GetInt("ReviewFin") != 1)
				{
					PlayerPrefs.SetInt("ReviewFin", 1);
					Application.OpenURL(this.StorURL);
				}
				else if (PlayerPrefs.GetInt("ReviewFin") == 1)
				{
					Application.OpenURL(this.StorURL);
				}
			}
			else if (menu == "Report")
			{
				Application.OpenURL("mailto:" + this.email + "?subject=" + this.subject);
			}
		}
	}

	/// <summary>
	/// Handles clicked names in four groups: doors, checked in every mode; interactables, skipped
	/// during a zombie; zombie and sword hits, plus two stage doors that only talk while a zombie
	/// is active; and last, the GimmicAction message to the Manager when no zombie is active.
	/// </summary>
	private void UpScreenGimmic(string Name)
	{
		if (Name != null)
		{
			// Door names jump to rooms: living-room door to the middle corridor (state 2), left
			// doors to states 5 and 8, right doors to states 6 and 7. During a chase the zombie
			// follows into the new room, except through Corridor_L_Door_01, which starts the
			// fight.
			if (Name == "Living_L_Door_Open")
			{
				AudioController.Play("door");
				this.StageWarp("Bg03");
				this.Bg01_doll.Stop("living_l_doll");
				if (this.system_mode)
				{
					this.ZombieStalker();
				}
			}
			else if (Name == "Corridor_L_Door_01_Open")
			{
				AudioController.Play("door");
				this.StageWarp("Bg06");
				if (this.system_mode)
				{
					base.StartCoroutine("ZombieIn");
				}
			}
			else if (Name == "Corridor_L_Door_02_Open")
			{
				AudioController.Play("door");
				this.StageWarp("Bg09");
				if (this.system_mode)
				{
					this.ZombieStalker();
				}
			}
			else if (Name == "Corridor_R_Door_01_Open")
			{
				AudioController.Play("door");
				this.StageWarp("Bg07");
				this.Bg07_doll.Play("room_kitchin_doll");
				if (this.system_mode)
				{
					this.ZombieStalker();
				}
			}
			else if (Name == "Corridor_R_Door_02_Open")
			{
				AudioController.Play("door");
				this.StageWarp("Bg08");
				if (this.system_mode)
				{
					this.ZombieStalker();
				}
			}
		}
		if (!this.system_mode)
		{
			if (Name != null)
			{
				if (Name == "Living_L_Shelf_Open")
				{
					// The three toggles flip both their flag and their sprite renderer. Two taps
					// leave the object as it started.
					if (!this.liv_l_shelf_tgl)
					{
						this.Living_L_Shelf_Open.renderer.enabled = true;
						this.liv_l_shelf_tgl = true;
					}
					else
					{
						this.Living_L_Shelf_Open.renderer.enabled = false;
						this.liv_l_shelf_tgl = false;
					}
				}
				else if (Name == "Living_R_Drawer")
				{
					if (!this.liv_r_drawer_tgl)
					{
						this.Living_R_Drawer.renderer.enabled = true;
						this.liv_r_drawer_tgl = true;
					}
					else
					{
						this.Living_R_Drawer.renderer.enabled = false;
						this.liv_r_drawer_tgl = false;
					}
				}
				else if (Name == "Living_R_Cabinet")
				{
					// The cabinet is run by an animation coroutine, which flips liv_r_cabinet one
					// second after it starts.
					base.StartCoroutine("Bg02_drawerMove");
				}
				else if (Name == "Room_Kitchin_Drawer")
				{
					if (!this.kitchin_drawer_tgl)
					{
						this.Room_Kitchin_Drawer.renderer.enabled = true;
						this.kitchin_drawer_tgl = true;
					}
					else
					{
						this.Room_Kitchin_Drawer.renderer.enabled = false;
						this.kitchin_drawer_tgl = false;
					}
				}
				else if (Name == "Living_L_Table")
				{
					// Text close-ups open the "TextUp" slot and then fill it with a GimmicText
					// entry. Several objects share entries: both tables use 0, and all four dummy
					// doors use 3.
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(0);
				}
				else if (Name == "Living_R_Table")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(0);
				}
				else if (Name == "Living_L_Pumpkin")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(1);
				}
				else if (Name == "Living_R_Picture")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(2);
				}
				else if (Name == "Corridor_L_Door_01_Dummy")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(3);
				}
				else if (Name == "Corridor_L_Door_02_Dummy")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(3);
				}
				else if (Name == "Corridor_R_Door_01_Dummy")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(3);
				}
				else if (Name == "Corridor_R_Door_02_Dummy")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(3);
				}
				else if (Name == "Corridor_M_Artwork")
				{
					// On stage 10, with every collection item counted, the artwork first opens
					// "TrueFlgScreen" and hides both toolbars, then still runs the normal text
					// close-up.
					if (this.StageNum == 10 && this.collection_cnt == this.Collection.Length)
					{
						this.UpScreen("TrueFlgScreen");
						this.TopToolBar.SetActive(false);
						this.BottomToolBar.SetActive(false);
					}
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(4);
				}
				else if (Name == "PumpkinMan")
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(6);
				}
				else if (Name == "Cupcake_01")
				{
					// A cupcake pickup saves its key as "on", shows the matching collection icon
					// and hides the stage's cupcake and its collider. It then shows text 10, or
					// text 11 if CollectionSet found any earlier pickup.
					PlayerPrefs.SetString("Collection_01", "on");
					this.Collection[0].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_02")
				{
					PlayerPrefs.SetString("Collection_02", "on");
					this.Collection[1].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_03")
				{
					PlayerPrefs.SetString("Collection_03", "on");
					this.Collection[2].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_04")
				{
					PlayerPrefs.SetString("Collection_04", "on");
					this.Collection[3].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_05")
				{
					PlayerPrefs.SetString("Collection_05", "on");
					this.Collection[4].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_06")
				{
					PlayerPrefs.SetString("Collection_06", "on");
					this.Collection[5].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_07")
				{
					PlayerPrefs.SetString("Collection_07", "on");
					this.Collection[6].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_08")
				{
					PlayerPrefs.SetString("Collection_08", "on");
					this.Collection[7].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_09")
				{
					PlayerPrefs.SetString("Collection_09", "on");
					this.Collection[8].renderer.enabled = true;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
				else if (Name == "Cupcake_10")
				{
					PlayerPrefs.SetString("Collection_10", "on");
					this.Collection[9].renderer.enabled = true;
					this.collection_cnt++;
					this.CapCake.renderer.enabled = false;
					this.CapCake.collider.enabled = false;
					if (!this.first_get)
					{
						this.UpScreenGimmicText(10);
					}
					else
					{
						this.UpScreenGimmicText(11);
					}
				}
			}
		}
		if (Name != null)
		{
			// Each hit on a zombie or on the sword counts one of the ten hits and plays the damage
			// animation. On the tenth, the music stops, the red-screen coroutine stops and the red
			// screen clears, the fight colliders turn off, the menu button is enabled again, the
			// timer stops, and ZombieOut runs.
			if (Name == "Bg06_Zombie_01")
			{
				this.attack_cnt++;
				AudioController.Play("sword");
				this.zombie_damage.Play("zombie_damage");
				if (this.attack_cnt == 10)
				{
					AudioController.Play("zombie_end");
					AudioController.StopMusic(1f);
					// StopCoroutine(this.coroutine) needs the coroutine field set by ZombieIn.
					this.StopCoroutine(this.coroutine);
					this.RedScreen_sprt.color = new Color(this.RedScreen_sprt.color.r, this.RedScreen_sprt.color.g, this.RedScreen_sprt.color.b, 0f);
					this.Bg06_Zombie_01.collider.enabled = false;
					this.Room_Witch_Sword.collider.enabled = false;
					this.MenuBtn.collider2D.enabled = true;
					this.timer_on = false;
					base.StartCoroutine("ZombieOut");
				}
			}
			else if (Name == "Bg06_Zombie_02")
			{
				this.attack_cnt++;
				AudioController.Play("sword");
				this.zombie_damage.Play("zombie_damage");
				if (this.attack_cnt == 10)
				{
					AudioController.Play("zombie_end");
					AudioController.StopMusic(1f);
					this.StopCoroutine(this.coroutine);
					this.RedScreen_sprt.color = new Color(this.RedScreen_sprt.color.r, this.RedScreen_sprt.color.g, this.RedScreen_sprt.color.b, 0f);
					this.Bg06_Zombie_02.collider.enabled = false;
					this.Room_Witch_Sword.collider.enabled = false;
					this.MenuBtn.collider2D.enabled = true;
					this.timer_on = false;
					base.StartCoroutine("ZombieOut");
				}
			}
			else if (Name == "Room_Witch_Sword" && this.StageNum > 4)
			{
				this.attack_cnt++;
				AudioController.Play("sword");
				this.zombie_damage.Play("zombie_damage");
				if (this.attack_cnt == 10)
				{
					AudioController.Play("zombie_end");
					AudioController.StopMusic(1f);
					this.StopCoroutine(this.coroutine);
					this.RedScreen_sprt.color = new Color(this.RedScreen_sprt.color.r, this.RedScreen_sprt.color.g, this.RedScreen_sprt.color.b, 0f);
					this.Bg06_Zombie_01.collider.enabled = false;
					this.Bg06_Zombie_02.collider.enabled = false;
					this.Room_Witch_Sword.collider.enabled = false;
					this.MenuBtn.collider2D.enabled = true;
					this.timer_on = false;
					base.StartCoroutine("ZombieOut");
				}
			}
			else if (Name == "St05_Corridor_R_Door_01")
			{
				// These two stage-specific doors only show text 5 while a zombie is active.
				if (this.system_mode)
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(5);
				}
			}
			else if (Name == "St07_Corridor_R_Door_02")
			{
				if (this.system_mode)
				{
					this.UpScreen("TextUp");
					this.UpScreenGimmicText(5);
				}
			}
		}
		if (!this.system_mode)
		{
			this.Manager.SendMessage("GimmicAction", Name);
		}
	}

	/// <summary>
	/// num must index GimmicText.Data. The values used are 0 to 6, 10, 11 and 90 to 93. The entry's
	/// character sets the name, face, close-up and spotlight, and each "¥n" in its text becomes a
	/// line break.
	/// </summary>
	private void UpScreenGimmicText(int num)
	{
		this.CM.CharaNameChange(this.GimmicText.Data[num].Charactor);
		this.CM.CharacterFaceChange(this.GimmicText.Data[num].Charactor);
		this.CM.CharaUpOn(this.GimmicText.Data[num].Charactor);
		this.CM.CharaFaceOn();
		this.CM.CharaSpotOn(this.GimmicText.Data[num].Charactor);
		this.TextLabel.text = this.GimmicText.Data[num].Text.Replace("¥n", "\n");
	}

	private UILabel TextLabel;

	private GameObject TextFrame;

	/// <summary>
	/// Without clear_tap, it hides the toolbars, closes the open close-up and opens the "ClearBtn"
	/// close-up. ClearMode adds an interstitial 0.2 seconds later. With clear_tap, it fades FadeBg
	/// in and then sends OnMouseDown to ClearObj. The close must come before UpScreen, because
	/// UpScreen only sets up when the slot is empty.
	/// </summary>
	public IEnumerator StageClear()
	{
		AudioController.Play("clear");
		if (!this.clear_tap)
		{
			if (!this.ClearMode)
			{
				this.TopToolBar.SetActive(false);
				this.BottomToolBar.SetActive(false);
				this.PreBackBtn();
		        this.UpScreen("ClearBtn");
			}
			else if (this.ClearMode)
			{
				base.Invoke("GokuakuMode", 0.2f);
				this.TopToolBar.SetActive(false);
				this.BottomToolBar.SetActive(false);
				this.PreBackBtn();
				this.UpScreen("ClearBtn");
			}
		}
		else if (this.clear_tap)
		{
			float aTime = 0f;
			// The fade's 2D collider takes clicks during the fade, and the clear button's collider
			// is turned off, so the button cannot start the coroutine a second time.
			this.fade.collider2D.enabled = true;
			this.clearbtn.collider.enabled = false;
			while (aTime < this.fadetime)
			{
				// Alpha is aTime / fadetime and aTime grows by half of deltaTime per frame. With
				// fadetime 1.0 at 60 fps, alpha rises by about 0.008 each frame and reaches 1
				// after about 2 seconds.
				aTime = aTime + Time.deltaTime / 2f;
				this.fade.color = new Color(this.fade.color.r, this.fade.color.g, this.fade.color.b, aTime / this.fadetime);
				yield return 0;
			}
			this.ClearObj.SendMessage("OnMouseDown");
			// A moment after ClearObj has been sent OnMouseDown, InvokeClear makes the fade
			// transparent again and releases both fade colliders.
			base.Invoke("InvokeClear", 0.01f);
			yield return 0;
		}
	}

	private void InvokeClear()
	{
		this.fade.color = new Color(this.fade.color.r, this.fade.color.g, this.fade.color.b, 0f);
		this.fade.collider2D.enabled = false;
		this.Tk2dFadeCollider.collider.enabled = false;
	}

	private void ActiveFalse()
	{
		this.UpscreenCloseBtn.SetActive(false);
		this.BtnTapObj.SetActive(false);
		this.TextCloseBtn.SetActive(false);
		this.TextFrame.SetActive(false);
	}

	private void GokuakuMode()
	{
		Singleton<AdManager>.Instance.NendInterstitialShow();
	}

	/// <summary>
	/// Only fires on resume (Pause false) with ads on. The interstitial shown depends on the
	/// "interstitialmode" pref, and other values show nothing.
	/// </summary>
	private void OnApplicationPause(bool Pause)
	{
		if (AdManager.IsAd && !Pause)
		{
			if (PlayerPrefs.GetString("interstitialmode") == "nend")
			{
                AdManager.Instance.NendInterstitialShow();
			}
			else if (PlayerPrefs.GetString("interstitialmode") == "goodad")
			{
                AdManager.Instance.GoodAdShow();
			}
		}
	}

	private void OnDestroy()
	{
		base.StopAllCoroutines();
	}

	/// <summary>
	/// Fades a sprite out by setting alpha to sec - rTime, with rTime growing by half of deltaTime.
	/// With sec 1, alpha goes from 1 down to about 0 over about 2 seconds.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec)
	{
		float rTime = 0f;
		while (rTime < sec)
		{
			rTime = rTime + Time.deltaTime / 2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - rTime);
			yield return 0;
		}
		yield return 0;
	}

	/// <summary>
	/// Fades a sprite in to alpha rTime / sec. Since rTime grows by half of deltaTime, a sec of 0.5
	/// takes about 1 second.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec)
	{
		float rTime = 0f;
		while (rTime < sec)
		{
			rTime = rTime + Time.deltaTime / 2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, rTime / sec);
			yield return 0;
		}
		yield return 0;
	}

	/// <summary>
	/// Same fade-in as GoAlpha255, for UI sprites.
	/// </summary>
	public IEnumerator UIGoAlpha255(UISprite sprite, float sec)
	{
		float rTime = 0f;
		while (rTime < sec)
		{
			rTime = rTime + Time.deltaTime / 2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, rTime / sec);
			yield return 0;
		}
		yield return 0;
	}

	/// <summary>
	/// Game-over sequence: it stops the music and hides both banners, and a full-screen collider
	/// takes clicks. Blood appears at 0.2, 2.2 and 2.4 seconds. At 3.4 seconds the logos start
	/// fading in, and the buttons appear 1.5 seconds after that.
	/// </summary>
	public IEnumerator GameOver()
	{
		AudioController.StopMusic();
		AdManager.Instance.NendBannerHide("下段バナー");
		AdManager.Instance.NendBannerHide("下段バナーUP");
		this.GameOver_obj.SetActive(true);
		this.Tk2dFadeCollider.collider.enabled = true;
		yield return new WaitForSeconds(0.2f);
		AudioController.Play("zombie_dead");
		this.Blood[0].enabled = true;
		yield return new WaitForSeconds(2f);
		AudioController.Play("zombie_dead");
		this.Blood[1].enabled = true;
		yield return new WaitForSeconds(0.2f);
		AudioController.Play("zombie_dead");
		this.Blood[2].enabled = true;
		yield return new WaitForSeconds(1f);
		if (!this.Bad_flg)
		{
			base.StartCoroutine(this.UIGoAlpha255(this.Over_Deco, 1f));
			base.StartCoroutine(this.UIGoAlpha255(this.Over_Logo, 1f));
			yield return new WaitForSeconds(1.5f);
			this.Over_BottomBtn.SetActive(true);
		}
		else
		{
			base.StartCoroutine(this.UIGoAlpha255(this.End_Logo, 1f));
			yield return new WaitForSeconds(1.5f);
			this.ResultBottunAnchor.SetActive(true);
		}
	}

	/// <summary>
	/// Plays the cabinet animation forward to open it. To close it, the animation starts from its
	/// end at speed -1 and plays in reverse. The flag only flips after a one-second wait, so a tap
	/// within that second sees the old state.
	/// </summary>
	private IEnumerator Bg02_drawerMove()
	{
		if (!this.liv_r_cabinet)
		{
			this.Bg02_drawer["living_r_cabinet"].speed = 1f;
			this.Bg02_drawer.Play("living_r_cabinet");
			yield return new WaitForSeconds(1f);
			this.liv_r_cabinet = true;
		}
		else
		{
			this.Bg02_drawer["living_r_cabinet"].time = this.Bg02_drawer["living_r_cabinet"].length;
			this.Bg02_drawer["living_r_cabinet"].speed = -1f;
			this.Bg02_drawer.Play("living_r_cabinet");
			yield return new WaitForSeconds(1f);
			this.liv_r_cabinet = false;
		}
	}

	/// <summary>
	/// Without a zombie, each call counts a move. From the tenth move on, a roll of 0 to 7 is made.
	/// In the left corridor (state 3) or right corridor (state 4), 0 brings zombie 1 and 5 brings
	/// zombie 2, a chance of 1 in 8 each. Elsewhere nothing happens and move_cnt keeps growing.
	/// With a zombie, each call counts toward death.
	/// </summary>
	private void ZombieSystem()
	{
		if (!this.system_mode)
		{
			// Random.Range with int arguments leaves out the upper bound, so roll is 0 to 7.
			int roll = Random.Range(0, 8);
			this.move_cnt++;
			if (this.move_cnt >= 10)
			{
				if (this.StagetState != 3)
				{
					if (this.StagetState == 4)
					{
						if (roll == 0)
						{
							AudioController.PlayMusic("zombie_bgm");
							this.zombie_number = 1;
							this.ZombieAction();
							// ZombieAction runs first, so system_mode is already true when the
							// move's ZombieStalker call places the sprite.
							this.Bg05_Zombie_01.renderer.enabled = true;
						}
						else if (roll == 5)
						{
							AudioController.PlayMusic("zombie_bgm");
							this.zombie_number = 2;
							this.ZombieAction();
							this.Bg05_Zombie_02.renderer.enabled = true;
						}
					}
				}
				else if (roll == 0)
				{
					AudioController.PlayMusic("zombie_bgm");
					this.zombie_number = 1;
					this.ZombieAction();
					this.Bg04_Zombie_01.renderer.enabled = true;
				}
				else if (roll == 5)
				{
					AudioController.PlayMusic("zombie_bgm");
					this.zombie_number = 2;
					this.ZombieAction();
					this.Bg04_Zombie_02.renderer.enabled = true;
				}
			}
		}
		else if (this.system_mode)
		{
			this.dead_cnt++;
			// On the fifth move while chased, the death text 92 opens without a close button or
			// menu. The red screen ramps to full, and RedScreen then starts GameOver because
			// dead_cnt is 5.
			if (this.dead_cnt == 5)
			{
				this.UpScreen("TextUp");
				this.MenuBtn.collider2D.enabled = false;
				this.UpScreenGimmicText(92);
				this.UpscreenCloseBtn.SetActive(false);
				if (this.zombie_number == 1)
				{
					this.Zombie_01_up.renderer.enabled = true;
				}
				else if (this.zombie_number == 2)
				{
					this.Zombie_02_up.renderer.enabled = true;
				}
				base.StartCoroutine(this.RedScreen(this.RedScreen_sprt, 2f, 255f));
			}
		}
	}

	/// <summary>
	/// Starts a chase: clears move_cnt, sets system_mode and opens the intro text for the chosen
	/// zombie (90 or 91).
	/// </summary>
	private void ZombieAction()
	{
		this.move_cnt = 0;
		this.system_mode = true;
		if (this.zombie_number == 1)
		{
			this.UpScreen("TextUp");
			this.UpScreenGimmicText(90);
		}
		else if (this.zombie_number == 2)
		{
			this.UpScreen("TextUp");
			this.UpScreenGimmicText(91);
		}
	}

	/// <summary>
	/// Hides all of the chosen zombie's room sprites except the fight ones, then shows the one for
	/// the current room. Nothing is shown once dead_cnt reaches 5, or in state 5, which ZombieIn
	/// handles, or in state 8.
	/// </summary>
	private void ZombieStalker()
	{
		if (this.zombie_number == 1)
		{
			this.Bg01_Zombie_01.renderer.enabled = false;
			this.Bg02_Zombie_01.renderer.enabled = false;
			this.Bg03_Zombie_01.renderer.enabled = false;
			this.Bg04_Zombie_01.renderer.enabled = false;
			this.Bg05_Zombie_01.renderer.enabled = false;
			this.Bg07_Zombie_01.renderer.enabled = false;
			this.Bg08_Zombie_01.renderer.enabled = false;
			if (this.dead_cnt != 5)
			{
				switch (this.StagetState)
				{
					case 0:
					{
						this.Bg01_Zombie_01.renderer.enabled = true;
						break;
					}
					case 1:
					{
						this.Bg02_Zombie_01.renderer.enabled = true;
						break;
					}
					case 2:
					{
						this.Bg03_Zombie_01.renderer.enabled = true;
						break;
					}
					case 3:
					{
						this.Bg04_Zombie_01.renderer.enabled = true;
						break;
					}
					case 4:
					{
						this.Bg05_Zombie_01.renderer.enabled = true;
						break;
					}
					default:
					{
						if (this.StagetState != 6)
						{
							if (this.StagetState != 7)
							{
								break;
							}
							this.Bg08_Zombie_01.renderer.enabled = true;
							break;
						}
						else
						{
							this.Bg07_Zombie_01.renderer.enabled = true;
							break;
						}
					}
				}
			}
		}
		else if (this.zombie_number == 2)
		{
			this.Bg01_Zombie_02.renderer.enabled = false;
			this.Bg02_Zombie_02.renderer.enabled = false;
			this.Bg03_Zombie_02.renderer.enabled = false;
			this.Bg04_Zombie_02.renderer.enabled = false;
			this.Bg05_Zombie_02.renderer.enabled = false;
			this.Bg07_Zombie_02.renderer.enabled = false;
			this.Bg08_Zombie_02.renderer.enabled = false;
			if (this.dead_cnt != 5)
			{
				switch (this.StagetState)
				{
					case 0:
					{
						this.Bg01_Zombie_02.renderer.enabled = true;
						break;
					}
					case 1:
					{
						this.Bg02_Zombie_02.renderer.enabled = true;
						break;
					}
					case 2:
					{
						this.Bg03_Zombie_02.renderer.enabled = true;
						break;
					}
					case 3:
					{
						this.Bg04_Zombie_02.renderer.enabled = true;
						break;
					}
					case 4:
					{
						this.Bg05_Zombie_02.renderer.enabled = true;
						break;
					}
					default:
					{
						if (this.StagetState != 6)
						{
							if (this.StagetState != 7)
							{
								break;
							}
							this.Bg08_Zombie_02.renderer.enabled = true;
							break;
						}
						else
						{
							this.Bg07_Zombie_02.renderer.enabled = true;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Raises the sprite's alpha from its start value by limit / 255 over 2 × sec seconds. With sec
	/// 4 and limit 150, it adds about 0.59 over 8 seconds, so at the 5-second timer limit about
	/// 0.37 has been added. It stops at once when attack_cnt is 10, and at the end it starts
	/// GameOver if dead_cnt is 5.
	/// </summary>
	public IEnumerator RedScreen(tk2dSprite sprite, float sec, float limit)
	{
		float rTime = 0f;
		float alpha = sprite.color.a;
        while (rTime < sec)
		{
			if (attack_cnt == 10)
			{
				yield break;
			}
			rTime = rTime + Time.deltaTime / 2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha + rTime / sec * (limit / 255f));
			yield return 0;
		}
		if (this.dead_cnt == 5)
		{
			base.StartCoroutine("GameOver");
		}
		yield break;
	}

	/// <summary>
	/// Entering the fight room during a chase locks the menu and bottom toolbar and turns on the
	/// red-screen collider. The zombie fades in over about 1 second, and only then do the sword and
	/// zombie colliders, the 5-second timer and the red-screen coroutine start.
	/// </summary>
	private IEnumerator ZombieIn()
	{
        this.MenuBtn.collider2D.enabled = false;
		this.BottomToolBar.SetActive(false);
		RedScreen_Collider.collider.enabled = true;
		if (this.zombie_number == 1)
		{
			yield return base.StartCoroutine(this.GoAlpha255(this.Bg06_Zombie_01, 0.5f));
			this.Room_Witch_Sword.collider.enabled = true;
			this.Bg06_Zombie_01.collider.enabled = true;
			this.timer_on = true;
			// Stored in the field so a tenth hit or Dead can stop this red screen.
			this.coroutine = this.RedScreen(this.RedScreen_sprt, 4f, 150f);
			base.StartCoroutine(this.coroutine);
		}
		else if (this.zombie_number == 2)
		{
			yield return base.StartCoroutine(this.GoAlpha255(this.Bg06_Zombie_02, 0.5f));
			this.Room_Witch_Sword.collider.enabled = true;
			this.Bg06_Zombie_02.collider.enabled = true;
			this.timer_on = true;
			this.coroutine = this.RedScreen(this.RedScreen_sprt, 4f, 150f);
			base.StartCoroutine(this.coroutine);
		}
		this.timer_on = true;
		base.StopCoroutine("ZombieIn");
	}

	/// <summary>
	/// Fades the defeated zombie out over about 2 seconds, resets the chase state and opens the
	/// victory text 93.
	/// </summary>
	private IEnumerator ZombieOut()
	{
		if (this.zombie_number == 1)
		{
			yield return base.StartCoroutine(this.GoAlpha0(this.Bg06_Zombie_01, 1f));
		}
		else if (this.zombie_number == 2)
		{
			yield return base.StartCoroutine(this.GoAlpha0(this.Bg06_Zombie_02, 1f));
		}
		this.Zombie_Reset();
		this.UpScreen("TextUp");
		this.UpScreenGimmicText(93);
		this.Zombie_Reset();
	}

	/// <summary>
	/// Counts down the scaled frame time each Update while the fight is on. When 5 seconds run out
	/// without ten hits, it hides the toolbars and starts Dead once; timer_on goes false first, so
	/// Dead is not started again.
	/// </summary>
	private void Timer()
	{
		this.timer_cnt -= Time.deltaTime;
		if (this.timer_cnt <= 0f)
		{
			this.timer_on = false;
			this.TopToolBar.SetActive(false);
			this.BottomToolBar.SetActive(false);
			base.StartCoroutine("Dead");
		}
	}

	/// <summary>
	/// Stops the fight's slower red screen, then runs a full-strength one (limit 255 over about 4
	/// seconds) from the current alpha, and then starts GameOver.
	/// </summary>
	private IEnumerator Dead()
	{
		this.StopCoroutine(this.coroutine);
		yield return base.StartCoroutine(this.RedScreen(this.RedScreen_sprt, 2f, 255f));
		base.StartCoroutine("GameOver");
	}

	/// <summary>
	/// Returns every chase counter to its start value, leaves system_mode, restores the bottom
	/// toolbar, turns off the red-screen collider and hides the corridor zombies.
	/// </summary>
	private void Zombie_Reset()
	{
		this.move_cnt = 0;
		this.dead_cnt = 0;
		this.timer_cnt = 5f;
		this.attack_cnt = 0;
		this.system_mode = false;
		this.BottomToolBar.SetActive(true);
		this.RedScreen_Collider.collider.enabled = false;
		this.Bg04_Zombie_01.renderer.enabled = false;
		this.Bg04_Zombie_02.renderer.enabled = false;
		this.Bg05_Zombie_01.renderer.enabled = false;
		this.Bg05_Zombie_02.renderer.enabled = false;
	}

	/// <summary>
	/// Reads the saved "on"/"off" key for each of the ten cupcakes, with "off" when missing. Each
	/// collected one shows its icon, counts toward collection_cnt and sets first_get. The stage's
	/// own cupcake is hidden when its number matches StageNum.
	/// </summary>
	private void CollectionSet()
	{
		if (PlayerPrefs.GetString("Collection_01", "off") == "on")
		{
			this.Collection[0].renderer.enabled = true;
			if (this.StageNum == 1)
			{
                this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_02", "off") == "on")
		{
			this.Collection[1].renderer.enabled = true;
			if (this.StageNum == 2)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_03", "off") == "on")
		{
			this.Collection[2].renderer.enabled = true;
			if (this.StageNum == 3)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_04", "off") == "on")
		{
			this.Collection[3].renderer.enabled = true;
			if (this.StageNum == 4)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_05", "off") == "on")
		{
			this.Collection[4].renderer.enabled = true;
			if (this.StageNum == 5)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_06", "off") == "on")
		{
			this.Collection[5].renderer.enabled = true;
			if (this.StageNum == 6)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_07", "off") == "on")
		{
			this.Collection[6].renderer.enabled = true;
			if (this.StageNum == 7)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_08", "off") == "on")
		{
			this.Collection[7].renderer.enabled = true;
			if (this.StageNum == 8)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_09", "off") == "on")
		{
			this.Collection[8].renderer.enabled = true;
			if (this.StageNum == 9)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
		if (PlayerPrefs.GetString("Collection_10", "off") == "on")
		{
			this.Collection[9].renderer.enabled = true;
			if (this.StageNum == 10)
			{
				this.CapCake.renderer.enabled = false;
                this.CapCake.collider.enabled = false;
			}
			this.first_get = true;
			this.collection_cnt++;
		}
	}
}
