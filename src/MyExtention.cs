/// <summary>
/// Shows or hides a 2D Toolkit sprite together with its tap.
/// </summary>
public static class MyExtention {

	public static void SetActive(this tk2dSprite sprite, bool active){
		sprite.renderer.enabled = active;
		sprite.collider.enabled = active;
	}
}
