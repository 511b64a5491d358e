using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the start makes it: the level loaded from the level file, the start's
/// commands, and what it prints. Each run keeps its progress in a file of its own, removed at the
/// end. Besides the start's commands, a play may say "next N" (the dialogue button N times),
/// "close" (the close button), "taps NAME N" and "play FILE" (a script under Plays/).
/// </summary>
public sealed class GameRun : IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();

	public GameRun(string level, params string[] saved)
	{
		File.WriteAllLines(prefs, saved);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Engine.Out = output;
		Engine.Start(typeof(TitleManager).Assembly, level);
	}

	public string Output { get { return output.ToString(); } }

	/// <summary>The saved progress, "key\tvalue" a line, as the next run reads it.</summary>
	public string[] Saved { get { return File.ReadAllLines(prefs); } }

	/// <summary>Plays the commands and returns what they printed.</summary>
	public string Play(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Run(command);
		return Output.Substring(from);
	}

	public string PlayFile(string name)
	{
		return Play(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Plays", name + ".txt")));
	}

	/// <summary>Walks the corridor with the arrows until the text is printed; returns the moves.</summary>
	public int WalkUntil(string printed)
	{
		int moves = 0;
		while (!Output.Contains(printed))
		{
			Play(moves++ % 2 == 0 ? "click BtnManager LeftMove" : "click BtnManager RightMove");
			Assert.True(moves < 100, "never printed: " + printed);
		}
		return moves;
	}

	/// <summary>The lines "show" prints.</summary>
	public string[] Show()
	{
		return Play("show").Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
	}

	void Run(string command)
	{
		string[] w = command.Split(' ');
		switch (w[0])
		{
			case "next":
				for (int i = 0; i < int.Parse(w[1]); i++) Play("click Manager SerifuChange", "click Manager TapBtnAction");
				break;
			case "close": Play("click BtnManager PreBackBtn", "click Manager BackBtnAction"); break;
			case "taps":
				for (int i = 0; i < int.Parse(w[2]); i++) Engine.Run("tap " + w[1]);
				break;
			case "play": PlayFile(w[1]); break;
			default: Engine.Run(command); break;
		}
	}

	public void Dispose()
	{
		Engine.Out = Console.Out;
		File.Delete(prefs);
	}
}
