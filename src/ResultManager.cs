/*
 * Runs the result screen: hides the ads, plays the main music and offers buttons for the title
 * scene, the store review page and a report mail.
 */
using UnityEngine;


public class ResultManager : MonoBehaviour
{
    #region variable
    public string subject;
    private string StorURL;
    private string AsobiURL;

    public string email = "None";

    public GameObject ReviewPopUpObj;
    private int ReviewDispNum;

    #endregion

    /// <summary>
    /// Awake reads the review URL, with a fallback, and builds the escaped mail subject before
    /// Start and before any button is pressed.
    /// </summary>
    private void Awake()
    {
        ReviewDispNum = PlayerPrefs.GetInt("reviewdisp", 0);
        StorURL = PlayerPrefs.GetString("reviewurl", "http://review.example/app");

        email = "feedback@studio.example";
        subject = "Room West：不具合報告";
        subject = WWW.EscapeURL(subject).Replace("+", "%20");
        subject += "ver102";
    }

    // Use this for initialization
    void Start()
    {
        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide();
        Singleton<AdManager>.Instance.RectangleHide(string.Empty);

        AudioController.PlayMusic("main_bgm");
    }

    /// <summary>
    /// ボタンのアクション群
    /// </summary>
    #region button action

    public void GoHome()
    {
        Debug.Log("Home");

        AudioController.Play("btn_tap");
        Application.LoadLevel("Title");
    }

    public void GoReview()
    {
        AudioController.Play("btn_tap");

        Review("Review");
    }

    public void GoReport()
    {
        AudioController.Play("btn_tap");

        Review("Report");
    }

    private void Review(string menu)
    {
        switch (menu)
        {
            case "Review":

                // The first review tap stores ReviewFin = 1; every tap, first or later, opens the
                // store URL.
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
          
                // The subject was already escaped in Awake, so it is joined straight into the
                // mailto link.
                Application.OpenURL("mailto:" + email + "?subject=" + subject);
                break;

            default:
                break;
        }

    }
    #endregion
}
