/*
 * Drives the game's scenes end to end: each test opens a GameRun on one level, plays text commands
 * through it and checks what was printed, what "show" lists, the scene's objects and the saved
 * progress. Play returns only what its own commands printed, while Output holds the whole run.
 * Timing is checked in pairs: a wait after which something has not happened yet, then a short
 * further wait after which it has. Each run is disposed by its using block before the next one
 * starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, each through the level as the start loads it.</summary>
public class FeatureTests
{
	/// <summary>
	/// Looked up on each use rather than stored, so it finds the BtnManager in whichever level the
	/// current run has loaded.
	/// </summary>
	static BtnManager BM { get { return GameObject.Find("BtnManager").GetComponent<BtnManager>(); } }

	[Fact]
	public void Title_MusicAndPackage_StartSelectReviewCollection()
	{
		using (var run = new GameRun("Title"))
		{
			run.Play("wait 0.1");
			Assert.Contains("music: main_bgm", run.Output);
			Assert.Contains("package: shown", run.Output);
			Assert.Contains("open: http://review.example/app", run.Play("click TitleManager GoReview"));
			// Saved rereads this run's own progress file, so the review flag has already been
			// written by the time GoReview returns.
			Assert.Contains("ReviewFin\t1", run.Saved);
			run.Play("click TitleManager GoCollection");
			// FadeBg's collider is on while the collection is open and off again once OnCloseBtn
			// closes the package.
			Assert.True(GameObject.Find("FadeBg").collider2D.enabled);
			Assert.Contains("package: closed", run.Play("click TitleManager OnCloseBtn"));
			Assert.False(GameObject.Find("FadeBg").collider2D.enabled);
			// The Opening level loads after more than 0.5 s but by 0.7 s after GoStart; checking
			// both sides pins the delay.
			Assert.DoesNotContain("level: Opening", run.Play("click TitleManager GoStart", "wait 0.5"));
			Assert.Contains("level: Opening", run.Play("wait 0.2"));
		}
		// A second run, with a fresh and empty progress file, tests the select button on its own,
		// since the first run has already left the title.
		using (var run = new GameRun("Title"))
			Assert.Contains("level: StageSelect", run.Play("wait 0.1", "click TitleManager GoSelect", "wait 1"));
	}

	[Fact]
	public void Opening_LinesAdvance_LastShowsClose_CloseLoadsStage1After3s()
	{
		using (var run = new GameRun("Opening"))
		{
			run.Play("wait 0.1");
			// Opening lines are labelled by level name and index: four taps take "Opening 0" to
			// "Opening 4", and only after the fourth does the close button exist and the tap
			// button vanish.
			Assert.Contains("label TextLabel: Opening 0", run.Show());
			run.Play("click Opening TapAction", "click Opening TapAction", "click Opening TapAction");
			Assert.Null(GameObject.Find("UpscreenCloseBtn"));
			run.Play("click Opening TapAction");
			Assert.Contains("label TextLabel: Opening 4", run.Show());
			Assert.Null(GameObject.Find("Btn_Tap"));
			Assert.NotNull(GameObject.Find("UpscreenCloseBtn"));
			// Stage 1 loads between 2.9 and 3.1 s after CloseAction.
			Assert.DoesNotContain("level: St01", run.Play("click Opening CloseAction", "wait 2.9"));
			Assert.Contains("level: St01", run.Play("wait 0.2"));
		}
	}

	[Fact]
	public void StagePicker_SavedStageOpensTheNext_StageButtonFadesAndLoads_Home()
	{
		// With only stage 1 saved as cleared, stage 2's button is drawn and active, while stage
		// 3's has neither its sprite nor an enabled collider.
		using (var run = new GameRun("StageSelect", "StageNo1\t1"))
		{
			run.Play("wait 0.1");
			string[] shown = run.Show();
			Assert.Contains("sprite Btn_St01: stage_btn_01", shown);
			Assert.Contains("sprite Btn_St02: stage_btn_02", shown);
			Assert.DoesNotContain("sprite Btn_St03: stage_btn_03", shown);
			Assert.True(GameObject.Find("Btn_St02").collider2D.enabled);
			Assert.False(GameObject.Find("Btn_St03").collider2D.enabled);
			// The chosen stage loads between 0.5 and 0.7 s after its button is pressed.
			Assert.DoesNotContain("level: St02", run.Play("click StageSelect GoStage02", "wait 0.5"));
			Assert.Contains("level: St02", run.Play("wait 0.2"));
		}
		using (var run = new GameRun("StageSelect"))
			Assert.Contains("level: Title", run.Play("wait 0.1", "click StageSelect GoHome"));
	}

	[Fact]
	public void Stage0_DialogueWithNamesFacesSpotlight_TextManStartsTheClear()
	{
		using (var run = new GameRun("St00"))
		{
			// The 1.5 s wait used by the stage tests lets the opening dialogue appear before
			// anything is checked.
			run.Play("wait 1.5");
			string[] shown = run.Show();
			Assert.Contains("label TextLabel: St00 0", shown);
			Assert.Contains("label NameLabel: ふーこ", shown);
			Assert.Contains("sprite Fooko_Face: face_fooko_happy", shown);
			// "next 1" clicks SerifuChange then TapBtnAction once, which moves to the second
			// character's line.
			run.Play("next 1");
			shown = run.Show();
			Assert.Contains("label NameLabel: へーこ", shown);
			Assert.Contains("sprite Heeko_Face: face_heeko_smile", shown);
			Transform character = GameObject.Find("Character").transform;
			// The speaker's face keeps a full red channel while the other face is darkened below
			// half; that difference is how the spotlight is checked.
			Assert.Equal(1f, character.Find("Heeko_Base/Heeko_Face").GetComponent<UISprite>().color.r);
			Assert.True(character.Find("Fooko_Base/Fooko_Face").GetComponent<UISprite>().color.r < 0.5f);
			Assert.Contains("sound: clear", run.Play("next 2", "click BtnManager PreBackBtn", "tap Text_Man"));
			Assert.Equal("ClearBtn", BM.UpScreenNameString);
		}
	}

	[Theory]
	[InlineData("St01", 1)]
	[InlineData("St02", 2)]
	[InlineData("St03", 3)]
	[InlineData("St04", 4)]
	[InlineData("St05", 5)]
	[InlineData("St06", 6)]
	[InlineData("St07", 7)]
	[InlineData("St08", 8)]
	[InlineData("St09", 9)]
	public void Stage_PlaysThroughToItsClear(string level, int number)
	{
		using (var run = new GameRun(level))
		{
			// Each stage's solution is a script at Plays/<level>.txt beside the test binaries, one
			// command a line.
			run.PlayFile(level);
			Assert.Equal("ClearBtn", BM.UpScreenNameString);
			Assert.Contains("send: clearstage " + number + " to http://localhost", run.Play("tap btn_clear", "wait 3"));
			Assert.Contains("StageNo" + number + "\t1", run.Saved);
			// An "error:" line anywhere in the run fails the stage, not only one printed during
			// the clear step.
			Assert.DoesNotContain("error:", run.Output);
		}
	}

	[Theory]
	[InlineData("St10Happy", "HappyEnd", "")]
	[InlineData("St10True", "TrueEnd", "on")]
	public void Stage10_PlaysThroughToItsEnding(string play, string ending, string cupcakes)
	{
		// With "on", i runs from 1 to 10 and is formatted with "00", giving "Collection_01" to
		// "Collection_10", each set to on. The happy ending starts with no saved lines.
		string[] saved = cupcakes == "" ? new string[0] : Enumerable.Range(1, 10).Select(i => "Collection_" + i.ToString("00") + "\t" + cupcakes).ToArray();
		using (var run = new GameRun("St10", saved))
		{
			// The script's own output has to name the ending level, so the script itself must
			// reach that ending.
			Assert.Contains("level: " + ending, run.PlayFile(play));
			Assert.DoesNotContain("error:", run.Output);
		}
	}

	[Fact]
	public void RoomMoves_ChangeRoomAndLocationLabel_AMoveTheRoomLacksIsLogged()
	{
		using (var run = new GameRun("St01"))
		{
			run.Play("wait 1.5", "next 6", "close");
			// Even entries are moves or door taps; each odd entry is the location label expected
			// right after the move before it.
			string[] walk =
			{
				"click BtnManager RightMove", "リビング・右", "click BtnManager LeftMove", "リビング・左",
				"tap Living_L_Door_Open", "廊下・中央", "click BtnManager LeftMove", "廊下・左",
				"tap Corridor_L_Door_01_Open", "魔女の部屋", "click BtnManager CenterMove", "廊下・左",
				"tap Corridor_L_Door_02_Open", "秘密の部屋", "click BtnManager CenterMove", "廊下・左",
				"click BtnManager RightMove", "廊下・中央", "click BtnManager RightMove", "廊下・右",
				"tap Corridor_R_Door_01_Open", "調理部屋", "click BtnManager CenterMove", "廊下・右",
				"tap Corridor_R_Door_02_Open", "倉庫", "click BtnManager CenterMove", "廊下・右",
				"click BtnManager LeftMove", "廊下・中央", "click BtnManager CenterMove", "リビング・左",
			};
			// Steps by two so that walk[i] is played and walk[i + 1] is checked against the label.
			for (int i = 0; i < walk.Length; i += 2)
			{
				run.Play(walk[i]);
				Assert.Contains("label LocationLabel: " + walk[i + 1], run.Show());
			}
			string[] shown = run.Show();
			Assert.Contains("sprite Btn_Right: btn_right", shown);
			Assert.DoesNotContain("sprite Btn_Left: btn_left", shown);
			// In the left living room the left arrow is not drawn; pressing it anyway logs a load
			// error and leaves the location label as it was.
			Assert.Contains("log: Stage Load Error ----> Staget = 0", run.Play("click BtnManager LeftMove"));
			Assert.Contains("label LocationLabel: リビング・左", run.Show());
		}
	}

	[Fact]
	public void Items_PickedUpIntoTheNextSlot_SelectOpenPutDown_UsedItemLeavesItsSlot()
	{
		using (var run = new GameRun("St10"))
		{
			run.Play("wait 1.5", "next 11", "close", "tap Item1", "next 2", "close");
			Assert.Contains("sprite UseItem1: st10_cane", run.Show());
			// The item has left the room: a second tap puts no copy in a slot and starts no line.
			Assert.Equal("", run.Play("tap Item1"));
			Assert.DoesNotContain("sprite UseItem2: st10_cane", run.Show());
			// Pressing slot 1's frame first selects it (item_box_on), then opens its item text
			// with the cane on the upper screen. A third press plus back leaves it deselected
			// (item_box_off).
			run.Play("click BtnManager UseItemFrame 1");
			Assert.Contains("sprite UseItemBox1: item_box_on", run.Show());
			run.Play("click BtnManager UseItemFrame 1");
			Assert.Contains("label TextLabel: ItemText 19", run.Show());
			Assert.Equal("st10_cane", BM.UpScreenNameString);
			run.Play("click BtnManager UseItemFrame 1", "click BtnManager PreBackBtn");
			Assert.Contains("sprite UseItemBox1: item_box_off", run.Show());
			// The pot answers only to the cane in use: not while it is put down, then once selected.
			run.Play("tap St10_Pot", "tap Up_Pot");
			Assert.Contains("sprite UseItem1: st10_cane", run.Show());
			// Once the cane is selected, Up_Pot takes it: the St10 22 text shows, slot 1 empties
			// and is deselected, and one more line puts the stick into the same slot.
			run.Play("click BtnManager UseItemFrame 1", "tap Up_Pot");
			string[] shown = run.Show();
			Assert.Contains("label TextLabel: St10 22", shown);
			Assert.DoesNotContain("sprite UseItem1: st10_cane", shown);
			Assert.Contains("sprite UseItemBox1: item_box_off", shown);
			run.Play("next 1");
			Assert.Contains("sprite UseItem1: st10_stick", run.Show());
		}
	}

	[Fact]
	public void Menu_OpenClose_Hint_ReviewReportPublisher_NextRetrySelectHome()
	{
		using (var run = new GameRun("St01"))
		{
			run.Play("wait 1.5");
			// The hint page is requested as soon as stage 1 starts. Its address begins with
			// BaseURL's localhost default and carries stage=1.
			Assert.Contains("webview: load http://localhost/hint.php?os=android&stage=1&adenable=adon&answer=on", run.Output);
			run.Play("click BtnManager GoMenuOpen");
			// The open menu replaces the top toolbar, and closing the menu brings the toolbar
			// back.
			Assert.NotNull(GameObject.Find("MenuAnchor"));
			Assert.Null(GameObject.Find("TopToolbarAnchor"));
			Assert.Contains("webview: shown", run.Play("click BtnManager GoHintOpen"));
			Assert.Contains("webview: hidden", run.Play("click BtnManager GoHintClose"));
			run.Play("click BtnManager GoMenuClose");
			Assert.Null(GameObject.Find("MenuAnchor"));
			Assert.NotNull(GameObject.Find("TopToolbarAnchor"));
			// The menu's buttons are pressed while it is open, as a player reaches them; it stays
			// open over an address opened.
			run.Play("click BtnManager GoMenuOpen");
			Assert.Contains("open: mailto:support@mail.example?subject=", run.Play("click BtnManager GoReport"));
			Assert.Contains("open: http://publisher.example/", run.Play("click BtnManager GoTelmerex"));
			Assert.Contains("open: http://store.example/review", run.Play("click BtnManager GoReview"));
			Assert.NotNull(GameObject.Find("MenuAnchor"));
			// GoNext moves from St01 to St02 within 1.2 s. The next presses act on St02, the level
			// the run is now in, so Retry reloads St02.
			Assert.Contains("level: St02", run.Play("click BtnManager GoNext", "wait 1.2"));
			Assert.Contains("level: St02", run.Play("click BtnManager GoMenuOpen", "click BtnManager GoRetry", "wait 1.2"));
			Assert.Contains("level: StageSelect", run.Play("click BtnManager GoMenuOpen", "click BtnManager GoSelect", "wait 1.2"));
		}
		using (var run = new GameRun("St01"))
			Assert.Contains("level: Title", run.Play("wait 0.1", "click BtnManager GoMenuOpen", "click BtnManager GoHome", "wait 1.2"));
	}

	[Fact]
	public void StageClear_ClearButtonFades_ThenSavesShowsLinkBarAndAdAndSends()
	{
		using (var run = new GameRun("St00"))
		{
			run.Play("wait 1.5", "next 3", "click BtnManager PreBackBtn", "tap Text_Man");
			// 1.5 s after the clear tap nothing has been sent and FadeBg is still mostly opaque.
			// The save, the send, the rectangle ad and the stage number banner come within the
			// next 1.5 s, after which the fade is fully transparent.
			Assert.DoesNotContain("send:", run.Play("tap btn_clear", "wait 1.5"));
			Assert.True(GameObject.Find("FadeBg").GetComponent<UISprite>().color.a > 0.5f);
			string cleared = run.Play("wait 1.5");
			Assert.Contains("ad: rectangle shown", cleared);
			Assert.Contains("send: clearstage 0 to http://localhost", cleared);
			Assert.Contains("StageNo0\t1", run.Saved);
			Assert.Contains("sprite Joint_StNum: stage_num_00", run.Show());
			Assert.Equal(0f, GameObject.Find("FadeBg").GetComponent<UISprite>().color.a);
		}
	}

	[Fact]
	public void ZombieChase_AppearsAfterTenMovesAtACorridorEnd_FiveMovesMoreCatchTheGirls()
	{
		using (var run = new GameRun("St05"))
		{
			run.Play("wait 1.5", "next 10", "close");
			// WalkUntil alternates the left and right arrows until the zombie music plays and
			// returns the count of moves, which must be at least ten.
			int moves = run.WalkUntil("music: zombie_bgm");
			Assert.True(moves >= 10);
			string[] shown = run.Show();
			// The corridor end where the walk stopped decides whether text 90 or 91 shows, and
			// which background zombie, so either is accepted.
			Assert.Contains(shown, l => l == "label TextLabel: GimmicText 90" || l == "label TextLabel: GimmicText 91");
			Assert.Contains(shown, l => l.StartsWith("sprite Bg04_Zombie_0") || l.StartsWith("sprite Bg05_Zombie_0"));
			// Continues the left-right alternation from the count WalkUntil returned. Four more
			// arrow moves do not yet bring text 92; the fifth move, to the centre, shows it along
			// with an "_up" zombie sprite.
			for (int i = 0; i < 4; i++) run.Play(moves++ % 2 == 0 ? "click BtnManager LeftMove" : "click BtnManager RightMove");
			Assert.DoesNotContain("label TextLabel: GimmicText 92", run.Show());
			run.Play("click BtnManager CenterMove");
			shown = run.Show();
			Assert.Contains("label TextLabel: GimmicText 92", shown);
			Assert.Contains(shown, l => l.StartsWith("sprite Zombie_0") && l.Contains("_up"));
			// Within 9.5 s of the catch the death sound plays and the game over logo and red
			// screen are shown.
			Assert.Contains("sound: zombie_dead", run.Play("wait 9.5"));
			shown = run.Show();
			Assert.Contains("sprite Over_Logo: over_logo", shown);
			Assert.Contains("sprite RedScreen: red_screen", shown);
		}
	}

	[Fact]
	public void Cupcakes_PickupSavedAndShownAndRestored_AllTenOpenTheTrueEndScreen()
	{
		// Copied out before the run is disposed, because Dispose deletes the progress file; the
		// next run starts from these lines.
		string[] saved;
		using (var run = new GameRun("St01"))
		{
			run.Play("wait 1.5", "next 6", "close");
			Assert.Contains("sprite Cupcake_01: cupcake", run.Show());
			run.Play("tap Cupcake_01");
			string[] shown = run.Show();
			Assert.Contains("sprite Collection_01: collection_01", shown);
			Assert.DoesNotContain("sprite Cupcake_01: cupcake", shown);
			Assert.Contains("label TextLabel: GimmicText 10", shown);
			saved = run.Saved;
			Assert.Contains("Collection_01\ton", saved);
		}
		using (var run = new GameRun("St01", saved))
		{
			run.Play("wait 0.1");
			string[] shown = run.Show();
			Assert.Contains("sprite Collection_01: collection_01", shown);
			Assert.DoesNotContain("sprite Cupcake_01: cupcake", shown);
		}
		// Nine cupcakes, "Collection_01" to "Collection_09", are saved. The artwork answers with
		// plain text until Cupcake_10 is tapped in this run, then opens the true ending screen and
		// hides the toolbar.
		using (var run = new GameRun("St10", Enumerable.Range(1, 9).Select(i => "Collection_0" + i + "\ton").ToArray()))
		{
			run.Play("wait 1.5", "next 11", "close", "tap Corridor_M_Artwork");
			Assert.Equal("TextUp", BM.UpScreenNameString);
			run.Play("click BtnManager PreBackBtn", "tap Cupcake_10", "tap Corridor_M_Artwork");
			Assert.Equal("TrueFlgScreen", BM.UpScreenNameString);
			Assert.Null(GameObject.Find("TopToolbarAnchor"));
			Assert.Contains("sound: st10_magic", run.Play("tap Up_Yes"));
		}
	}

	[Fact]
	public void GameOverAndBadEndScreens()
	{
		using (var run = new GameRun("St04"))
		{
			// No game over follows the scene's lines, wait and close at once; the death comes
			// within the next 14 s.
			run.Play("wait 1.5", "next 13", "wait 2.5", "close");
			Assert.DoesNotContain("sprite Over_Logo: over_logo", run.Show());
			Assert.Contains("sound: zombie_dead", run.Play("wait 14"));
			string[] shown = run.Show();
			Assert.Contains("sprite Over_Blood_03: over_blood_03", shown);
			Assert.Contains("sprite Over_Logo: over_logo", shown);
			Assert.Contains("sprite Btn_Retry: btn_retry", shown);
			// The game over screen drops the location label and the item boxes.
			Assert.DoesNotContain(shown, l => l.StartsWith("label LocationLabel") || l.StartsWith("sprite UseItemBox"));
		}
		using (var run = new GameRun("St10"))
		{
			Assert.Contains("music: bad_bgm", run.PlayFile("St10Bad"));
			// After the bad ending FadeBg2's collider is off, and the ending logo and home button
			// are shown, not the game over logo.
			Assert.False(GameObject.Find("FadeBg2").collider2D.enabled);
			string[] shown = run.Show();
			Assert.Contains("sprite End_Logo: end_logo", shown);
			Assert.Contains("sprite Btn_Home: btn_home", shown);
			Assert.DoesNotContain("sprite Over_Logo: over_logo", shown);
			Assert.DoesNotContain("error:", run.Output);
		}
	}

	[Fact]
	public void ComingBackFromTheBackground_ShowsTheInterstitialThePrefsName()
	{
		// Pause alone prints nothing about an interstitial. On resume, the ad name printed is the
		// saved "interstitialmode" value: nend here, goodad in the second run.
		using (var run = new GameRun("St03", "interstitialmode\tnend"))
		{
			Assert.DoesNotContain("interstitial", run.Play("wait 0.1", "pause"));
			Assert.Contains("ad: interstitial shown nend", run.Play("resume"));
		}
		using (var run = new GameRun("St03", "interstitialmode\tgoodad"))
			Assert.Contains("ad: interstitial shown goodad", run.Play("wait 0.1", "pause", "resume"));
	}

	[Fact]
	public void Ending_FadesIn_LinesWithNames_CloseShowsLogoAndButtons_ReviewHome()
	{
		using (var run = new GameRun("HappyEnd"))
		{
			// At 1 s the ending has no labels yet; by 3.5 s its first line and speaker are shown.
			run.Play("wait 1");
			Assert.DoesNotContain(run.Show(), l => l.StartsWith("label"));
			run.Play("wait 2.5");
			string[] shown = run.Show();
			Assert.Contains("label TextLabel: HappyEnd 0", shown);
			Assert.Contains("label NameLabel: ふーこ", shown);
			// Four taps reach the second speaker's line. There the tap button is gone, but the
			// logo and home button still wait for CloseAction.
			run.Play("click Ending TapAction", "click Ending TapAction", "click Ending TapAction", "click Ending TapAction");
			Assert.Contains("label NameLabel: へーこ", run.Show());
			Assert.Null(GameObject.Find("Btn_Tap"));
			Assert.DoesNotContain(run.Show(), l => l.StartsWith("sprite End_Logo") || l.StartsWith("sprite Btn_Home"));
			run.Play("click Ending CloseAction", "wait 1");
			Assert.Contains("sprite End_Logo: end_logo", run.Show());
			run.Play("wait 2.5");
			Assert.Contains("sprite Btn_Home: btn_home", run.Show());
			Assert.Contains("open: http://review.example/app", run.Play("click Ending GoReview"));
			Assert.Contains("level: Title", run.Play("click Ending GoHome"));
		}
	}

	[Fact]
	public void ResultScreen_Music_Review_Report_Home()
	{
		using (var run = new GameRun("Result"))
		{
			Assert.Contains("music: main_bgm", run.Play("wait 0.1"));
			Assert.Contains("open: http://review.example/app", run.Play("click ResultManager GoReview"));
			Assert.Contains("open: mailto:feedback@studio.example?subject=", run.Play("click ResultManager GoReport"));
			Assert.Contains("level: Title", run.Play("click ResultManager GoHome"));
		}
	}

	[Fact]
	public void Door_UnsolvedComplains_FlaggedSolvedOpensAndLetsTheClearObjectBeTapped()
	{
		using (var run = new GameRun("St01"))
		{
			run.Play("wait 1.5", "click BtnManager PreBackBtn");
			// With the door unsolved, a tap logs a missing sprite for the complaint face and opens
			// the speech screen; tapping the clear object then sends nothing.
			Assert.Contains("log: NoSprite:serifu_chara_bad", run.Play("tap Door"));
			Assert.Equal("SerifuUp", BM.UpScreenNameString);
			Assert.DoesNotContain("send:", run.Play("tap ClearObj", "click BtnManager PreBackBtn"));
			// After the click command sets the door's Flg to true, the next tap plays the door
			// sound and shows the open door.
			Assert.Contains("sound: ドアが開く音", run.Play("click Door Flg true", "tap Door"));
			Assert.Contains("sprite Door: 2_door_open", run.Show());
			// A ClearObj tap right after the door opens sends nothing; one made 0.6 s later sends
			// the clear.
			Assert.DoesNotContain("send:", run.Play("tap ClearObj"));
			// A tap is a touch and a hover over the clear object: the clear is sent once.
			Assert.Single(run.Play("wait 0.6", "tap ClearObj").Split('\n'), l => l.StartsWith("send: clearstage 1 to http://localhost"));
		}
	}

	[Fact]
	public void FlagLog_LogsTheFlagTestOnStart()
	{
		// Carriage returns are stripped so that the two log lines match whatever line ending is
		// printed.
		using (var run = new GameRun("Title"))
			Assert.Contains("log: aaaaaaaaaa\nlog: aaaaaaaaaaUnnkoFlg, DoorTapFlg", run.Play("wait 0.1").Replace("\r", ""));
	}

	[Fact]
	public void DestroyMyself_RemovesItsObjectAfter02s()
	{
		using (var run = new GameRun("Title"))
		{
			run.Play("wait 0.1");
			GameObject self = GameObject.Find("DestroyMyself");
			Assert.NotNull(self.GetComponent<DestroyMyself>());
			run.Play("wait 0.2");
			// A destroyed Unity Object converts to false, so the reference taken before the wait
			// shows the object gone 0.2 s later.
			Assert.False(self);
		}
	}
}
