/// <summary>
/// Shows or hides an NGUI widget together with its tap.
/// </summary>
public static class NGUIExtention {

	public static void SetActive(this UISprite sprite, bool active){
		sprite.enabled = active;
		sprite.collider2D.enabled = active;
	}
}
