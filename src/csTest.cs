/*
 * Logs every frame whether the up-arrow key is held.
 */
using UnityEngine;

public class csTest : MonoBehaviour
{
    void Update()
    {
        Debug.Log(Input.GetKey(KeyCode.UpArrow));
    }
}
