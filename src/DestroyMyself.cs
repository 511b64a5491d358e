using UnityEngine;

/// <summary>
/// Removes its GameObject, with this component, after 0.2 seconds.
/// </summary>
public class DestroyMyself : MonoBehaviour
{
    public TitleEfect TE;
    void Start()
    {
        Destroy(gameObject, 0.2f);
    }

    void Update()
    {

    }
}
