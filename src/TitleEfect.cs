using UnityEngine;

/// <summary>
/// Holds sprites with matching effect flags; ManSprite and EffectFlg are presumably paired by
/// index.
/// </summary>
public class TitleEfect : MonoBehaviour
{
    public tk2dSprite[] ManSprite;
    public bool[] EffectFlg;
    // Use this for initialization
    void Start()
    {

    }
}
