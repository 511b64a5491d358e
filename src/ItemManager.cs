using UnityEngine;

/// <summary>
/// Holds the stage's items in the four item slots (UseItem1 to UseItem4, shown while enabled).
/// ItemName lists the stage's item sprites in the order of their ItemGet numbers.
/// The level's object "Item" plus that number, where it holds one, is the item in the room.
/// </summary>
public class ItemManager : MonoBehaviour {

	public string[] ItemName;
	private UISprite[] UseItemSprite = new UISprite[4];
	private GameObject BtnManager;

	void Awake () {
		BtnManager = GameObject.Find("BtnManager");
		for (int i = 0; i < UseItemSprite.Length; i++) {
			UseItemSprite[i] = GameObject.Find("UseItem" + (i + 1)).GetComponent<UISprite>();
		}
	}

	// 番号のアイテムを空いている枠に入れ、部屋にあるそのアイテムを消す
	public void ItemGet(int num){
		GameObject item = GameObject.Find("Item" + num);
		if (item != null) {
			item.renderer.enabled = false;
			item.collider.enabled = false;
		}
		for (int i = 0; i < UseItemSprite.Length; i++) {
			if (!UseItemSprite[i].enabled) {
				UseItemSprite[i].spriteName = ItemName[num - 1];
				UseItemSprite[i].enabled = true;
				return;
			}
		}
	}

	// 使ったアイテムを枠から外す
	public void UseItemViewDisable(string SpriteName){
		for (int i = 0; i < UseItemSprite.Length; i++) {
			if (UseItemSprite[i].enabled && UseItemSprite[i].spriteName == SpriteName) {
				BtnManager.SendMessage("FrameChange", i + 1);
				UseItemSprite[i].enabled = false;
				return;
			}
		}
	}
}
