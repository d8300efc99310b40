/*
 * Drives the start screen menus by toggling the start, level select and credits canvases and the
 * title. Awake jumps straight to level select when the CameFromLVL preference is at least 1.
 * Otherwise it plays an intro in which the start menu appears after 3.5 s. The level buttons store
 * a zero-based ChosenLVL and load GameScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartScreenController : MonoBehaviour
{
    [Header("Inscribes")]
    public GameObject title;
    public Vector2 titleTextDest;

    public Canvas startMenu;
    public Canvas levelSelectMenu;
    public Canvas credits;

    public Button playButton;
    public Button quitButton;
    public Button creditsButton;
    public Button backButton;
    public Button lvl1Button;
    public Button lvl2Button;
    public Button lvl3Button;
    public Button lvl4Button;
    public SceneController sceneController;

    void Awake()
    {
        // GetInt returns 0 for a missing key, so a first launch takes the intro branch.
        if(PlayerPrefs.GetInt("CameFromLVL") >= 1)
        {
            levelSelectMenu.gameObject.SetActive(true);
            startMenu.gameObject.SetActive(false);
            title.gameObject.SetActive(false);
        }
        else
        {
            levelSelectMenu.gameObject.SetActive(false);
            startMenu.gameObject.SetActive(false);
            title.transform.position = new Vector2(0, 9);

            StartCoroutine(PlayStartScreenAnimation());
        }
    }

    IEnumerator PlayStartScreenAnimation()
    {
        yield return new WaitForSeconds(3.5f);
        startMenu.gameObject.SetActive(true);
    }

    public void OnPlayButton()
    {
        levelSelectMenu.gameObject.SetActive(true);
        startMenu.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared by the level select and credits screens, so it hides both before restoring the start
    /// menu and title.
    /// </summary>
    public void OnBackButton()
    {
        levelSelectMenu.gameObject.SetActive(false);
        credits.gameObject.SetActive(false);
        startMenu.gameObject.SetActive(true);
        title.gameObject.SetActive(true);
    }

    public void OnCreditsButton()
    {
        credits.gameObject.SetActive(true);
        startMenu.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
    }

    /// <summary>
    /// Level 1 is stored as 0, and so on up to level 4 as 3.
    /// </summary>
    public void OnLVL1Button()
    {
        PlayerPrefs.SetInt("ChosenLVL", 0);
        sceneController.LoadScene("GameScene");
    }

    public void OnLVL2Button()
    {
        PlayerPrefs.SetInt("ChosenLVL", 1);
        sceneController.LoadScene("GameScene");
    }

    public void OnLVL3Button()
    {
        PlayerPrefs.SetInt("ChosenLVL", 2);
        sceneController.LoadScene("GameScene");
    }

    public void OnLVL4Button()
    {
        PlayerPrefs.SetInt("ChosenLVL", 3);
        sceneController.LoadScene("GameScene");
    }

    public void OnQuitButton()
    {
        // This also clears CameFromLVL, so the next launch plays the intro again.
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
}
