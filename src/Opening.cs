/*
 * Shows the opening text with the ads hidden, one OpText entry per tap, and swaps the tap button
 * for a close button on the last entry. Closing hides the toolbar, waits three seconds and loads
 * St01.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour 
{
    #region define
    public GameObject BottomToolbarAnchor;
    public GameObject UpScreenCloseBtn;
    public GameObject BtnTap;

    public UILabel TextLabel;
    public TextList OpText;

    private int SerifuCnt;
    #endregion 

    private void Start() 
    {
        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide();
        Singleton<AdManager>.Instance.RectangleHide(string.Empty);

        StartCoroutine("_Start");
    }
    
    private IEnumerator _Start() 
    {
        // Waits one frame before enabling the toolbar and showing the first entry.
        yield return 0;
        
        BottomToolbarAnchor.SetActive(true);
        UpScreenCloseBtn.SetActive(false);

        SerifuChange();
    }

    /// <summary>
    /// Needs an "End" entry after the last line; that entry is looked at but never shown.
    /// </summary>
    private void SerifuChange() 
    {
        // 最後のセリフの場合
        if (OpText.Data[SerifuCnt + 1].Charactor == "End") 
        {
            StageTextProcessing(SerifuCnt);

            BtnTap.SetActive(false);
            UpScreenCloseBtn.SetActive(true);
        }
        // 最後のセリフでない場合
        else 
        {
            BtnTap.SetActive(true);

            StageTextProcessing(SerifuCnt);
        }

        SerifuCnt++;
    }

    private void StageTextProcessing(int num) 
    {
        TextLabel.text = OpText.Data[num].Text.Replace("¥n", "\n"); 
    }

    public void TapAction()
    {
        AudioController.Play("btn_tap");

        SerifuChange();
    }

    public void CloseAction() 
    {
        AudioController.Play("btn_tap");

        StartCoroutine("SceneChangeAction");
    }

    private IEnumerator SceneChangeAction() 
    {
        BottomToolbarAnchor.SetActive(false);

        // WaitForSeconds follows scaled game time.
        yield return new WaitForSeconds(3.0f);

        Application.LoadLevel("St01");
    }
}
