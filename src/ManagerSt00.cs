/*
 * Drives the stage 0 dialogue: one second after start it raises the text panel, shows the face and
 * brings up the Fooko_ character, then shows StageText entries one by one. Each entry's speaker
 * key is passed to CharacterManager to set the name, face, raised character and spotlight before
 * its text is shown. SerifuCnt is the shared progress index, and a resume after a pause asks the
 * ad manager for an ad.
 */
using System;
using UnityEngine;
using System.Collections;

public class ManagerSt00 : MonoBehaviour 
{
    #region define
    public BtnManager BM;
    public ItemManager IM;
    public CharacterManager CM;

    public GameObject ClearObj;
    public GameObject UpScreenCloseBtn;
    public GameObject BtnTap;

    public UILabel TextLabel;
    public TextList StageText;
    #endregion 

    private int SerifuCnt;
    private bool ispause;

    private void Start()
    {
        StartCoroutine("_Start");
    }

    private IEnumerator _Start()
    {
        yield return new WaitForSeconds(1.0f);

        BM.TextUp("TextUp");
        CM.CharaFaceOn();
        CM.CharaUpOn("Fooko_");

        BtnTap.SetActive(true);
        SerifuChange();
    }

    /// <summary>
    /// Needs an "End" entry after the last line. On reaching it, this method hides the tap button
    /// and shows the close button; in the other case the tap button stays as _Start left it.
    /// </summary>
    public void SerifuChange() 
    {
      
        // 最後のセリフの場合
        if (StageText.Data[SerifuCnt + 1].Charactor == "End") 
        {
            StageTextProcessing(SerifuCnt);

            BtnTap.SetActive(false);
            UpScreenCloseBtn.SetActive(true);
        }
        // 最後のセリフでない場合
        else 
        {
            StageTextProcessing(SerifuCnt);
        }

        SerifuCnt++;
    }

    private void StageTextProcessing(int num) 
    {
        CM.CharaNameChange(StageText.Data[num].Charactor);
        CM.CharacterFaceChange(StageText.Data[num].Charactor);
        CM.CharaUpOn(StageText.Data[num].Charactor);
        CM.CharaSpotOn(StageText.Data[num].Charactor);

        TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n"); 
    }

    
    private void UseItem(string SpriteName) 
    {
    }


    public void ItemUseFlgOff(string SpriteName) 
    {        
    }

    // クリア後のアクション関連はここ
    private void GimmicAction(string GimmicName) 
    {
        // Only the "Text_Man" gimmick has an effect, which is to start the stage-clear coroutine
        // on BtnManager.
        if (GimmicName == "Text_Man")
        {
            StartCoroutine(BM.StageClear());
        }
    }

    public void TapBtnAction() 
    {
    }

    public void BackBtnAction() 
    {
    }

    private void UpScreenSerifu(string Name) 
    {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // ispause records that a pause was seen, so the ad is shown once on the following resume
        // and not on a resume that had no recorded pause.
        if (pauseStatus)
        {
            if (!ispause)
            {
                ispause = true;
            }
        }
        else
        {
            if (ispause)
            {
                ispause = false;
                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.GoodAdShow();
                }
            }
        }
    }

    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
    {
        float aTime = 0.0f;

        while (aTime < sec) 
        {
            aTime += Time.deltaTime / 2f;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
            yield return 0;
        }

        // cb, if given, runs once after the fade loop ends.
        if (cb != null)
        {
            cb();
        }

        yield return 0;
    }


    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
    {
        float aTime = 0.0f;

        while (aTime < sec) 
        {
            aTime += Time.deltaTime / 2f;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
            yield return 0;
        }

        if (cb != null)
        {
            cb();
        }

        yield return 0;
    }
}
