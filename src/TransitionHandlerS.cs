/*
 * Public actions that load the first level, load the credits scene, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionHandlerS : MonoBehaviour
{
    public void startGame()
    {
        SceneManager.LoadScene("Level1");
    }

    public void showCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
