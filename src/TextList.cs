using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text table asset: each row is a speaker tag such as "Fooko_Happy" (or the marker "End") and
/// its line, with "¥n" for a line break.
/// </summary>
public class TextList : ScriptableObject {

	public List<Param> Data = new List<Param>();

	[System.Serializable]
	public class Param {
		public string Charactor;	// 話すキャラ
		public string Text;			// セリフ
	}
}
