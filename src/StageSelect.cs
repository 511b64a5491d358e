/*
 * Shows the stage select screen. Stage 1 is always unlocked, and up to nine more are unlocked from
 * PlayerPrefs keys; each is unlocked by making its sprite fully opaque and turning on its collider
 * so it can be tapped. Every GoStageNN button plays the tap sound and runs FadeOutAnime, which
 * fades the cover sprite in and then loads the scene named St01 to St25.
 */
using UnityEngine;
using System.Collections;

public class StageSelect : MonoBehaviour
{
    /// <summary>
    /// StageObj and StageActive are indexed together by stage number minus one; Start needs at
    /// least ten entries in each.
    /// </summary>
    public GameObject[] StageObj;
    public UISprite[] StageActive;
    public UISprite[] StageActiveClear;
    private int TagetStageNum;

    private int StageCount;

    public UISprite Fade_SS;

    public GameObject Loding;

    // Use this for initialization
    void Start()
    {
        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide();
        Singleton<AdManager>.Instance.RectangleHide(string.Empty);


        AudioController.StopMusic();

        StageActive[0].color = new Color(1, 1, 1, 1);
        StageObj[0].collider2D.enabled = true;

        // The loop runs 25 times, but the i < 9 test lets only i = 0 to 8 act, so keys StageNo1 to
        // StageNo9 unlock entries 1 to 9. For example, StageNo3 unlocks index 3, the fourth stage.
        // Keys StageNo10 and up change nothing here.
        for (int i = 0; i < 25; i++)
        {
            if (PlayerPrefs.HasKey("StageNo" + (i + 1)) && i < 9)
            {
                StageActive[i + 1].color = new Color(1, 1, 1, 1);
                StageObj[i + 1].collider2D.enabled = true;
                
            }
        }
    }

    #region button action

    public void GoHome()
    {
        Debug.Log("Home");

        AudioController.Play("btn_tap");
        Application.LoadLevel("Title");
    }

    public void GoStage01()
    {
        AudioController.Play("btn_tap");

        // Stages 1 to 10 fade with sec 0.3 and stages 11 to 25 with 0.5; because FadeOutAnime
        // halves deltaTime, these take about 0.6 and 1 second.
        StartCoroutine(FadeOutAnime(0.3f, "St01"));
    }
    public void GoStage02()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St02"));
    }
    public void GoStage03()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St03"));
    }

    public void GoStage04()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St04"));
    }

    public void GoStage05()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St05"));
    }

    public void GoStage06()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St06"));
    }

    public void GoStage07()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St07"));
    }

    public void GoStage08()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St08"));
    }

    public void GoStage09()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St09"));

    }

    public void GoStage10()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.3f, "St10"));
    }
    public void GoStage11()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St11"));
    }
    public void GoStage12()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St12"));
    }
    public void GoStage13()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St13"));
    }

    public void GoStage14()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St14"));
    }

    public void GoStage15()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St15"));
    }

    public void GoStage16()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St16"));
    }

    public void GoStage17()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St17"));
    }

    public void GoStage18()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St18"));
    }

    public void GoStage19()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St19"));

    }

    public void GoStage20()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St20"));
    }
    public void GoStage21()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St21"));
    }
    public void GoStage22()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St22"));
    }

    public void GoStage23()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St23"));
    }

    public void GoStage24()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St24"));
    }

    public void GoStage25()
    {
        AudioController.Play("btn_tap");

        StartCoroutine(FadeOutAnime(0.5f, "St25"));

    }
    #endregion

    public IEnumerator FadeOutAnime(float sec, string st_num)
    {
        float aTime = 0.0f;
        // The cover's collider is turned on before fading, letting the cover receive input for the
        // whole fade.
        Fade_SS.collider2D.enabled = true;

        // The loop uses <=, so it runs one extra frame when aTime lands exactly on sec. With sec
        // 0.3 at 60 frames a second, aTime grows by about 0.0083 each frame and alpha by about
        // 0.028.
        while (aTime <= sec)
        {
            aTime += Time.deltaTime / 2f;
            Fade_SS.color = new Color(Fade_SS.color.r, Fade_SS.color.g, Fade_SS.color.b, aTime / sec);
            yield return 0;
        }

        Application.LoadLevel(st_num);
        yield return 0;
    }
}
