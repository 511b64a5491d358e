/*
 * Plays the ending: hides the ads, fades the black cover out, then shows the EndText entries one
 * per tap with the speaker's name. On the last entry the tap button gives way to a close button.
 * Closing hides the toolbar, fades the end logo in and then shows the result buttons, which lead
 * to the title scene or the store review page. SerifuCnt is the only dialogue progress state and
 * is shared by every step.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour 
{
    #region define

    public GameObject BottomToolbarAnchor;
    public GameObject ResultBottunAnchor;
    public GameObject UpScreenCloseBtn;
    public GameObject BtnTap;

    public UILabel TextLabel;
    public UILabel NameLabel;
    public TextList EndText;

    public UI2DSprite End_Logo;
    public UISprite FadeBlack;

    /// <summary>
    /// Index of the next entry to show; starts at 0 and rises by one on each SerifuChange call.
    /// </summary>
    private int SerifuCnt;

    /// <summary>
    /// Display names chosen by CharaNameChange from each entry's speaker key; NonSerialized keeps
    /// these code values rather than any set in the Inspector.
    /// </summary>
    [System.NonSerialized] public string fooko_name = "ふーこ";
    [System.NonSerialized] public string heeko_name = "へーこ";
    [System.NonSerialized] public string hoochan_name = "ほーちゃん";
    [System.NonSerialized] public string witch_name = "魔女";
    [System.NonSerialized] public string devil_name = "ファミー";
    [System.NonSerialized] public string devilst01_name = "ぬいぐるみ?";
    [System.NonSerialized] public string pumpkinman_name = "ジャック";
    
    #endregion
    #region variable
    public string subject;
    private string StorURL;
    private string AsobiURL;

    public string email = "None";

    public GameObject ReviewPopUpObj;
    private int ReviewDispNum;

    private string scene_name;

    #endregion


    #region debug
    

    private void Start()
    {
        scene_name = Application.loadedLevelName;

        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide();
        Singleton<AdManager>.Instance.RectangleHide(string.Empty);

        StartCoroutine("_Start");

        // The review settings come from PlayerPrefs, with fallbacks when the keys are absent; the
        // mail subject is built here for the "Report" case in Review.
        ReviewDispNum = PlayerPrefs.GetInt("reviewdisp", 0);
        StorURL = PlayerPrefs.GetString("reviewurl", "http://review.example/app");

        email = "feedback@studio.example";
        subject = "Room West：不具合報告";
        // EscapeURL encodes a space as "+", which a mailto subject would show literally, so it is
        // rewritten to %20; a real "+" was already encoded as %2B, so only spaces change. The
        // suffix is added after escaping and stays as written.
        subject = WWW.EscapeURL(subject).Replace("+", "%20");
        subject += "ver102";
    }
    #endregion

    private IEnumerator _Start() 
    {
        // Waits for the whole fade to finish before the toolbar and the first entry appear.
        yield return StartCoroutine(GoAlpha0(FadeBlack, 1.5f));

        BottomToolbarAnchor.SetActive(true);
        UpScreenCloseBtn.SetActive(false);

        SerifuChange();
    }

    /// <summary>
    /// Looks one entry ahead, so the list must hold an entry whose speaker is "End" after the last
    /// line, and that marker is never shown. With Data = [A, B, End], the first call shows A and
    /// keeps the tap button; the second shows B, sees End next and swaps in the close button;
    /// SerifuCnt ends at 2.
    /// </summary>
    private void SerifuChange() 
    {
        // 最後のセリフの場合
        if (EndText.Data[SerifuCnt + 1].Charactor == "End") 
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
        CharaNameChange(EndText.Data[num].Charactor);
        // Each "¥n" in the data becomes a real line break.
        TextLabel.text = EndText.Data[num].Text.Replace("¥n", "\n");
    }

    public void TapAction()
    {
        AudioController.Play("btn_tap");

        SerifuChange();
    }

    public void CloseAction() 
    {
        AudioController.Play("btn_tap");

        BottomToolbarAnchor.SetActive(false);

        StartCoroutine("SceneChangeAction");
    }

    // 最初の画面へ
    public void GoHome() 
    {
        Application.LoadLevel("Title");
    }

    // レビューの画面へジャンプ
    public void GoReview() 
    {
        Review("Review");
    }

    private IEnumerator SceneChangeAction() 
    {
        // Fades the end logo in over about three seconds before the result buttons appear.
        yield return StartCoroutine(GoAlpha255(End_Logo,1.5f));

        ResultBottunAnchor.SetActive(true);
    }

    /// <summary>
    /// Alpha falls from 1 to 0 over sec; the fade takes twice sec because deltaTime is halved,
    /// about 3 seconds here.
    /// </summary>
    public IEnumerator GoAlpha0(UISprite sprite, float sec)
    {
        float aTime = 0.0f;

        while (aTime < sec)
        {
            aTime += Time.deltaTime / 2f;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
            yield return 0;
        }
        yield return 0;
    }

    public IEnumerator GoAlpha255(UI2DSprite sprite, float sec)
    {
        float aTime = 0.0f;

        while (aTime < sec) 
        {
            aTime += Time.deltaTime / 2f;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
            yield return 0;
        }

        yield return 0;
    }

    /// <summary>
    /// Matches by substring in a fixed order, so the first key found wins; a key matching none
    /// leaves the previous name on the label.
    /// </summary>
    public void CharaNameChange(string CharaName)
    {
        if      (CharaName.Contains("Fooko_"))      { NameLabel.text = fooko_name; }
        else if (CharaName.Contains("Heeko_"))      { NameLabel.text  = heeko_name; }
        else if (CharaName.Contains("Hoochan_"))    { NameLabel.text =  hoochan_name; }
        else if (CharaName.Contains("Witch_"))      { NameLabel.text =  witch_name; }
        else if (CharaName.Contains("Devil_"))      { NameLabel.text =  devil_name; }
        else if (CharaName.Contains("DevilSt01"))   { NameLabel.text =  devilst01_name; }
        else if (CharaName.Contains("PumpkinMan"))  { NameLabel.text =  pumpkinman_name; }
        else
        {

        }
    }

    #region button action
    /// <summary>
    /// ボタンのアクション群
    /// </summary>

    private void Review(string menu)
    {
        switch (menu)
        {
            case "PopUpReview":

                // The first use sets ReviewFin to 1 and, for the pop-up case, hides
                // ReviewPopUpObj; later uses only open the store URL.
                if (PlayerPrefs.GetInt("ReviewFin") != 1)
                {
                    PlayerPrefs.SetInt("ReviewFin", 1);
                    ReviewPopUpObj.SetActive(false);
                    Application.OpenURL(StorURL);
                }
                else if (PlayerPrefs.GetInt("ReviewFin") == 1)
                {
                    Application.OpenURL(StorURL);
                }

                break;
            case "Review":

                if (PlayerPrefs.GetInt("ReviewFin") != 1)
                {
                    PlayerPrefs.SetInt("ReviewFin", 1);
                    Application.OpenURL(StorURL);
                }
                else if (PlayerPrefs.GetInt("ReviewFin") == 1)
                {
                    Application.OpenURL(StorURL);
                }

                break;

            case "Report":
          
                Application.OpenURL("mailto:" + email + "?subject=" + subject);
                break;

            default:
                break;
        }
    }
        
    #endregion
}
