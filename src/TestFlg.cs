/// <summary>
/// Flags that GameManager combines and tests.
/// </summary>
[System.Flags]
public enum TestFlg {
	UnnkoFlg = 1,
	DoorTapFlg = 2,
}
