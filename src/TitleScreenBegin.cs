/*
 * Loads build index 1 when a mouse press that began on this object's collider is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreenBegin : MonoBehaviour
{
    void OnMouseUp()
    {
        SceneManager.LoadScene(1);
    }
}
