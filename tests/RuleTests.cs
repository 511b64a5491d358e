/*
 * Tests the rules that individual steps depend on: code locks, steps that must leave nothing
 * behind, stage unlocking, move counting, the tilted clock, the sword fight and the name riddle.
 * Theories pass a level and semicolon-separated command lists, which are split, played through a
 * GameRun and checked against what "show" lists. Each case opens its own run with its own progress
 * file, so nothing saved carries from one case to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the game rests on.</summary>
public class RuleTests
{
	/// <summary>
	/// Read anew on each use, so it finds the BtnManager of the level the current run has loaded.
	/// </summary>
	static BtnManager BM { get { return GameObject.Find("BtnManager").GetComponent<BtnManager>(); } }

	/// <summary>
	/// Each case gives the level, a wrong entry with the text that answers it, and the right entry
	/// with the text that opens the lock. In St02, for example, the right entry taps Input_1,
	/// Input_2 and Input_3 three, one and eight times, then Btn_Ok.
	/// </summary>
	[Theory]
	[InlineData("St02", "tap Btn_Ok", "St02 38", "taps Input_1 3;taps Input_2 1;taps Input_3 8;tap Btn_Ok", "St02 39")]
	[InlineData("St03", "taps Input_1 5;wait 0.2", "St03 44", "wait 1.1;tap Input_2;tap Input_4;tap Input_4;tap Input_1;tap Input_3;wait 1.2", "St03 39")]
	[InlineData("St06", "taps Input_1 5;tap Btn_OK", "St06 21", "taps Input_2 3;taps Input_3 6;tap Btn_OK", "St06 22")]
	[InlineData("St07", "tap Input_1;tap Input_2;tap Input_3;tap Input_4;tap Input_5;tap Input_6", "St07 42", "tap Input_4;tap Input_5;tap Input_2;tap Input_3;tap Input_6;tap Input_9", "St07 43")]
	[InlineData("St10", "tap Btn_OK", "St10 48", "taps Input_2 6;taps Input_3 5;taps Input_4 9;taps Input_5 3;tap Btn_OK", "St10 27")]
	public void CodeLock_AWrongCodeIsAnswered_TheRightOneOpens(string level, string wrong, string missLine, string right, string openLine)
	{
		using (var run = new GameRun(level))
		{
			run.Play("wait 1.5");
			run.Play(wrong.Split(';'));
			Assert.Contains("label TextLabel: " + missLine, run.Show());
			run.Play(right.Split(';'));
			Assert.Contains("label TextLabel: " + openLine, run.Show());
		}
	}

	/// <summary>
	/// Each sequence must end without the given sprite or text on show: after the tilt and door tap
	/// in St02 the open door sprite, after the door tap in St09 the slot 2 sprite, and after the
	/// second tong swipe the St09 21 text.
	/// </summary>
	[Theory]
	[InlineData("St02", "play St02Lock;tilt -1 0;tilt 0 0;wait 1;tap Living_L_Door_Close", "sprite Living_L_Door_Open: living_l_door_open")]
	[InlineData("St09", "play St09Key;tap St09_Corridor_L_Door_02", "sprite UseItem2: st00_magician")]
	[InlineData("St09", "wait 1.5;next 15;close;tap St09_Tongs;next 2;close;swipe Up_Tongs 2000;close;click BtnManager UseItemFrame 1;click BtnManager UseItemFrame 1;swipe Up_Tongs 2000", "label TextLabel: St09 21")]
	public void StageSteps_ATiltBeforeTheSwitch_AKeyUsed_CleanTongsSwipedAgain_LeaveNothingBehind(string level, string commands, string notShown)
	{
		using (var run = new GameRun(level))
		{
			run.Play(commands.Split(';'));
			Assert.DoesNotContain(notShown, run.Show());
		}
	}

	[Fact]
	public void StageUnlock_OnlyTheStageAfterASavedOneOpens_UpToStage10()
	{
		// Saved clears of stages 5 and 10 open only stage 6, besides the always-open stage 1.
		// Stage 10's clear opens nothing further and logs no error.
		using (var run = new GameRun("StageSelect", "StageNo5\t1", "StageNo10\t1"))
		{
			run.Play("wait 0.1");
			string[] shown = run.Show();
			Assert.Contains("sprite Btn_St01: stage_btn_01", shown);
			Assert.Contains("sprite Btn_St06: stage_btn_06", shown);
			Assert.DoesNotContain("sprite Btn_St05: stage_btn_05", shown);
			Assert.DoesNotContain("sprite Btn_St02: stage_btn_02", shown);
			Assert.DoesNotContain("error:", run.Output);
		}
	}

	[Fact]
	public void Stage1Arrows_TheFourthMoveStartsItsScene_ItsCloseGoesBackToPlay()
	{
		using (var run = new GameRun("St01"))
		{
			run.Play("wait 1.5", "next 6", "close");
			foreach (string move in new[] { "RightMove", "LeftMove", "RightMove", "LeftMove" })
			{
				Assert.DoesNotContain(run.Show(), l => l.StartsWith("label TextLabel"));
				// MoveCountAction is clicked after each arrow. No text shows through the first
				// three moves, and the fourth starts the St01 26 scene.
				run.Play("click BtnManager " + move, "click Manager MoveCountAction");
			}
			Assert.Contains("label TextLabel: St01 26", run.Show());
			// After its ten lines and close, no text or face remains and the arrows are back.
			run.Play("next 10", "close");
			string[] shown = run.Show();
			Assert.DoesNotContain(shown, l => l.StartsWith("label TextLabel") || l.StartsWith("sprite Fooko_Face"));
			Assert.Contains("sprite Btn_Right: btn_right", shown);
		}
	}

	[Fact]
	public void Stage10Clock_ATiltPlaysTheSand_HeldItDoesNotRetrigger_TheOtherWayPlaysItBack()
	{
		using (var run = new GameRun("St10"))
		{
			run.Play("wait 1.5", "next 11", "close", "tap St10_Clock");
			Assert.Contains("sprite St10_Sand_1: st10_sand_1", run.Show());
			// Tilting forward runs the sand to frame 5 within 2 s. Going level and tilting forward
			// again does not restart it at frame 2. Tilting back steps it to frame 4 within 0.1 s
			// and back to frame 1 within 2 s.
			run.Play("tilt 0 1", "wait 2", "tilt 0 0", "tilt 0 1", "wait 0.1");
			string[] shown = run.Show();
			Assert.Contains("sprite St10_Sand_5: st10_sand_5", shown);
			Assert.DoesNotContain("sprite St10_Sand_2: st10_sand_2", shown);
			run.Play("tilt 0 -1", "wait 0.1");
			Assert.Contains("sprite St10_Sand_4: st10_sand_4", run.Show());
			run.Play("wait 2");
			Assert.Contains("sprite St10_Sand_1: st10_sand_1", run.Show());
		}
	}

	[Fact]
	public void WitchsRoomFight_TenSwordTapsWin_NineAndFiveSecondsLose()
	{
		// Each tap count gets a fresh run: ten sword taps win, while nine lose within the 15 s
		// wait.
		foreach (int swordTaps in new[] { 10, 9 })
			using (var run = new GameRun("St05"))
			{
				bool won = swordTaps == 10;
				run.Play("wait 1.5", "next 10", "close");
				run.WalkUntil("music: zombie_bgm");
				run.Play("click BtnManager PreBackBtn", "tap Corridor_L_Door_01_Open", "wait 1.2");
				// won sets both outcomes in one set of asserts: the end sound and text 93 only on
				// a win; the death sound, the game over logo and system_mode only on a loss.
				Assert.Equal(won, run.Play("taps Room_Witch_Sword " + swordTaps).Contains("sound: zombie_end"));
				Assert.Equal(!won, run.Play("wait 15").Contains("sound: zombie_dead"));
				string[] shown = run.Show();
				Assert.Equal(won, shown.Contains("label TextLabel: GimmicText 93"));
				Assert.Equal(!won, shown.Contains("sprite Over_Logo: over_logo"));
				Assert.Equal(!won, BM.system_mode);
			}
	}

	[Fact]
	public void Stage8NameRiddle_AnEmptyOrWrongWordAsksAgain_TheNameOpens()
	{
		using (var run = new GameRun("St08"))
		{
			run.Play("wait 1.5", "next 15", "close", "tap St08_PumpkinMan", "next 2", "close");
			Assert.NotNull(GameObject.Find("St08_Input"));
			// An empty answer, with no OnChange, and the wrong word "jAck" both get the St08 26
			// reply and remove the input. One line, a close and a tap on the man bring the input
			// back.
			foreach (string[] word in new[] { new string[0], new[] { "click Manager OnChange jAck" } })
			{
				run.Play(word);
				run.Play("click Manager InputCheck");
				Assert.Contains("label TextLabel: St08 26", run.Show());
				Assert.Null(GameObject.Find("St08_Input"));
				run.Play("next 1", "close", "tap St08_PumpkinMan", "close");
				Assert.NotNull(GameObject.Find("St08_Input"));
			}
			// The accepted answer ends in a full-width space and still shows the name label and
			// enables PumpkinMan's collider.
			run.Play("click Manager OnChange ジャック　", "click Manager InputCheck");
			string[] shown = run.Show();
			Assert.Contains("label TextLabel: St08 29", shown);
			Assert.Contains("label NameLabel: ジャック", shown);
			Assert.True(GameObject.Find("PumpkinMan").collider.enabled);
		}
	}
}
