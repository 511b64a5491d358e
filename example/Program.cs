// The start: loads Title (or the level named as the argument), then plays the commands typed on
// standard input, one a line: tap, click, swipe, tilt, wait, pause, resume, show.
using System;
using UnityEngine;

class Program
{
	static void Main(string[] args)
	{
		Engine.Start(typeof(TitleManager).Assembly, args.Length > 0 ? args[0] : "Title");
		string line;
		while ((line = Console.ReadLine()) != null) Engine.Run(line);
	}
}
