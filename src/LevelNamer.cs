/*
 * Sets the attached TextMeshPro UI text to the active scene's name at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LevelNamer : MonoBehaviour
{
    void Start()
    {
        GetComponent<TextMeshProUGUI>().text = SceneManager.GetActiveScene().name;
    }
}
