/*
 * Wraps a WebViewObject on the same GameObject to show a hint page for a stage. Init loads the
 * page once. Show and Hide toggle the view and its frame, hiding or showing the rectangle ad in
 * turn. Optional show and hide coroutines run around them.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(WebViewObject))]
public class HintWebView : MonoBehaviour {
	
	[SerializeField] private GameObject frame;
	[SerializeField] private bool isanswer = true;
	public System.Func<IEnumerator> show_delegate;
	public System.Func<IEnumerator> hide_delegate;
	private WebViewObject webviewobj;
	private bool isinit = false;
	private int top;
	
	/// <summary>
	/// Writes go to the static IsView, which every instance shares. Without a WebViewObject the
	/// value is forced to false, and the frame follows the final value.
	/// </summary>
	public bool IsVisibility {
		get {
			return IsView;
		}
		set {
			IsView = value;
			if(webviewobj != null){
				webviewobj.SetVisibility(value);
			}else{
				IsView = false;
				Debug.LogWarning("HintWebView---->WebViewObject Err!!");
			}
			if(frame != null)frame.SetActive(IsView);
		}
	}
	
	public static bool IsView {
		get;
		private set;
	}
	
	void Awake () {
		webviewobj = this.gameObject.GetComponent<WebViewObject>();
		if(webviewobj != null){
			webviewobj.Init(
				(msg) => {
					Debug.Log(string.Format("CallFromJS[{0}]", msg));
				}
				);
		}
		if(frame != null)frame.SetActive(false);
	}
	
	void Start(){
		Camera UIcamera = GameObject.FindGameObjectWithTag("UICamera").camera;
		Vector3 pos = UIcamera.WorldToScreenPoint(this.transform.position);
		// Distance in pixels from the screen top to this object, since screen y counts up from the
		// bottom.
		top = Mathf.CeilToInt(Screen.height - pos.y);
	}
	
	public void Init(int id){
		if(webviewobj != null && isinit == false){
			try{
				// isinit is set only after the load call returns, so a load that throws leaves it
				// false and a later Init tries again.
				string url = ServerExamination.BaseURL + "/hint.php" + "?os=" + "android" + "&stage=" + id + "&adenable=" + (AdManager.IsAd ? "adon" : "adoff") + "&answer=" + (isanswer ? "on" : "off");	
				webviewobj.LoadURLWithData(url);
				try{
					isinit = true;
					//一部画面を隠すにはマージンを調整
					webviewobj.SetMargins (0,100,0,0);
				}catch(System.Exception e){
					string mess = "HintWebView---->Init SetMargins Err!!\n" + e.Message;
					Debug.LogWarning(mess);
				}
			}catch(System.Exception e){
				string mess = "HintWebView---->Init LoadURLWithData Err!!\n" + e.Message;
				Debug.LogWarning(mess);
			}
		}
	}
	
	public void Show(){
		IsVisibility = true;
		Singleton<AdManager>.Instance.RectangleHide ();
		if(this.show_delegate != null) StartCoroutine(this.IShowEventStart());
	}
	
	private IEnumerator IShowEventStart(){
		yield return StartCoroutine(this.show_delegate());
	}
	
	public void Hide(){
		Singleton<AdManager>.Instance.RectangleShow ();
		StartCoroutine(this.IHideEventStart());
	}
	
	/// <summary>
	/// Any hide coroutine finishes before the view is hidden.
	/// </summary>
	private IEnumerator IHideEventStart(){
		//イベントを仕掛けるならここで・・・
		if(this.hide_delegate != null) yield return StartCoroutine(this.hide_delegate());
		
		IsVisibility = false;
	}
}
