/*
 * Drives the in-game UI: a per-frame frame-rate readout, an ON/OFF button pair for a
 * dynamic-texture flag, pause and resume through a shared menu object, and an asynchronous return
 * to scene 0. Start copies the instance's menu into the static field, so PauseGame and Resume
 * depend on an instance having started first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

/// <summary>
/// Class responsible of different in-game manipulations.
/// </summary>
public class SceneControlls : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI fpsText;

    [SerializeField]
    private static GameObject stmenu;

    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private GameObject OFF_Button;

    [SerializeField]
    private Sprite OFF_Highlighted, OFF_Default;

    [SerializeField]
    private GameObject ON_Button;

    [SerializeField]
    private Sprite ON_Highlighted, ON_Default;

    private bool dynamicTextureStatus;

    private void Start()
    {
        // Lets the static PauseGame and Resume reach this instance's menu object.
        stmenu = menu;
    }

    private void LateUpdate()
    {
        // One frame's delta is used, so 0.02 seconds shows as 50.
        fpsText.text = "FPS : " + Math.Round(1f / Time.deltaTime).ToString();
    }

    public void DynamicTextureON()
    {
        // The flag check makes repeated calls do nothing; the highlighted button is disabled while
        // its state is active.
        if(dynamicTextureStatus==false)
        {
            ON_Button.GetComponent<Image>().sprite = ON_Highlighted;
            ON_Button.GetComponent<Button>().enabled = false;
            dynamicTextureStatus = true;

            OFF_Button.GetComponent<Image>().sprite = OFF_Default;
            OFF_Button.GetComponent<Button>().enabled = true;
        }
    }
    public void DynamicTextureOFF()
    {
        if (dynamicTextureStatus == true)
        {
            OFF_Button.GetComponent<Image>().sprite = OFF_Highlighted;
            OFF_Button.GetComponent<Button>().enabled = false;
            dynamicTextureStatus = false;

            ON_Button.GetComponent<Image>().sprite = ON_Default;
            ON_Button.GetComponent<Button>().enabled = true;
        }
    }

    public void ExitGame() => StartCoroutine(LoadAsync(0));

    public static void PauseGame()
    {
        // A time scale of zero halts scaled-time updates until Resume restores it to one.
        Time.timeScale = 0f;
        stmenu.SetActive(true);
    }

    public static void Resume()
    {
        Time.timeScale = 1f;
        stmenu.SetActive(false);
    }

    private IEnumerator LoadAsync(int sceneIndex) 
    {
        // The coroutine only yields each frame until loading finishes.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!asyncOperation.isDone) 
        {
            yield return null;
        }
    }
}
