/*
 * Loads the scene named MenuScene one second after this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMenu : MonoBehaviour
{
    void Start()
    {
        Invoke("GotoMainMenu", 1f);    
    }

    private void GotoMainMenu()
    {
        SceneManager.LoadScene("MenuScene");
    }
}
