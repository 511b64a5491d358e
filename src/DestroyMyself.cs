using UnityEngine;

/// <summary>
/// Removes only this component after 0.2 seconds, not its GameObject.
/// </summary>
public class DestroyMyself : MonoBehaviour
{
    public TitleEfect TE;
    void Start()
    {
        Destroy(this, 0.2f);
    }

    void Update()
    {

    }
}
