/*
 * Holds a coroutine that waits one second, then loads the scene named "1st".
 */
using UnityEngine;
using System.Collections;

public class StartBtn : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    private IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1.0f);

        Application.LoadLevel("1st");
    }
}
