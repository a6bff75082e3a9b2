/*
 * Returns to the MainMenu scene on any left mouse release.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoBackS : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}
