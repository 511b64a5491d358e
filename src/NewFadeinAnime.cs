using UnityEngine;
using System.Collections;

/// <summary>
/// The menu's scene change: fades FadeBg in, then loads the level that BtnManager's number names:
/// 1 the same stage, 2 the next one, 3 the stage picker, 5 the title.
/// </summary>
public class NewFadeinAnime : MonoBehaviour {

	public UISprite FadeBg;

	IEnumerator Fadeout(int num){
		string scene = Application.loadedLevelName;
		float aTime = 0.0f;
		FadeBg.collider2D.enabled = true;

		while (aTime < 0.5f) {
			aTime += Time.deltaTime / 2f;
			FadeBg.color = new Color(FadeBg.color.r, FadeBg.color.g, FadeBg.color.b, aTime / 0.5f);
			yield return 0;
		}

		if (num == 1) {
			Application.LoadLevel(scene);
		} else if (num == 2) {
			Application.LoadLevel("St" + (int.Parse(scene.Substring(2)) + 1).ToString("00"));
		} else if (num == 3) {
			Application.LoadLevel("StageSelect");
		} else if (num == 5) {
			Application.LoadLevel("Title");
		}
	}
}
