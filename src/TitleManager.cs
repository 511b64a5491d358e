/*
 * Runs the title screen. Start shows the ActPackage display when it allows it, restarts the main
 * music, reads the review settings and builds the mail subject. With ads on it shows the banner;
 * with ads off it turns off FadeBg's collider. The start and select buttons fade FadeBg in through
 * GoAlpha255 and then load Opening or StageSelect, while GoCollection turns FadeBg's collider on
 * and OnCloseBtn turns it off again.
 */
using UnityEngine;
using System.Collections;

public class TitleManager : MonoBehaviour 
{
    #region debug

    public ActPackage actpackage;

    private void Awake() 
    {
    }

    private void Start() 
    {
        if (actpackage.EnableDisplay())
        {
            actpackage.Display();
        }
        AudioController.StopMusic();
        AudioController.PlayMusic("main_bgm");

        ReviewDispNum = PlayerPrefs.GetInt("reviewdisp", 0);
        StorURL = PlayerPrefs.GetString("reviewurl", "http://review.example/app");

        email = "feedback@studio.example";
        subject = "Room West：不具合報告";
        // The same subject escaping as the other scenes: spaces become %20, and the suffix is
        // added unescaped.
        subject = WWW.EscapeURL(subject).Replace("+", "%20");
        subject += "ver102";

        if (AdManager.IsAd)
        {
            Singleton<AdManager>.Instance.BannerShow("下段バナー");

            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.BannerShow("下段バナー");
            }
        }
        else if (!AdManager.IsAd)
        {
            FadeBg.collider2D.enabled = false;
        }
    }

    #endregion

    #region 継続表示

    public void OnCloseBtn()
    {
        AudioController.Play("btn_tap");
        FadeBg.collider2D.enabled = false;

        actpackage.Close();
    }

    #endregion

    #region variable
    public string subject;
    private string StorURL;
    private string AsobiURL;

    public string email = "None";

    public GameObject ReviewPopUpObj;
    private int ReviewDispNum;

    public UISprite FadeBg;

    public GameObject Loding;

    #endregion

    #region button action

    public void GoStart()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(GoAlpha255(FadeBg, 0.3f, 1));
    }

    public void GoSelect()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(GoAlpha255(FadeBg, 0.3f, 2));
    }

    public void GoReview()
    {
        AudioController.Play("btn_tap");

        Review("Review");
    }

    public void GoCollection()
    {
        AudioController.Play("btn_tap");

        FadeBg.collider2D.enabled = true;
    }

    public void GoMiniGame()
    {
      AudioController.Play("btn_tap");
    }

    private void Review(string menu)
    {
        switch (menu)
        {
            case "Review":

                // The first review tap stores ReviewFin = 1; both branches open the store URL.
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

    /// <summary>
    /// num picks the scene to load once alpha reaches 1: 1 loads Opening, 2 loads StageSelect, and
    /// any other value only fades. With sec 0.3 and deltaTime halved, the fade lasts about 0.6
    /// seconds.
    /// </summary>
    public IEnumerator GoAlpha255(UISprite sprite, float sec, int num)
    {
        float aTime = 0.0f;

        while (aTime < sec)
        {
            aTime += Time.deltaTime / 2f;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
            yield return 0;
        }

        if (num == 1)
        {
            Application.LoadLevel("Opening");
        }
        else if (num == 2)
        {
            Application.LoadLevel("StageSelect");
        }

        yield return 0;
    }
}
