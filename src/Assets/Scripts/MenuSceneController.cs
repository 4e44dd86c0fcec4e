/*
 * Runs the main menu. The buttons show or hide panels and set flags that FixedUpdate reads to
 * slide the main camera between the start, save-slot and options positions. The save-slot buttons
 * write the chosen slot and a new-or-load flag to PlayerPrefs, then load scene 1 after a short
 * delay. Each handler sets one of moveToSave, moveToStart and moveToOptions and clears the
 * matching one.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneController : MonoBehaviour
{
    public GameObject SelectNewLoad, SelectSavedLoad, SelectWorldOptions;
    public string gameScene;
    public TMP_InputField widhtInput;
    public Transform SaveTarget, StartTarget, OptionsTarget;
    private bool moveToSave, moveToStart, moveToOptions;
    public GameObject loadIcon;
    // Start is called before the first frame update
    void Start()
    {
        loadIcon.SetActive(false);
        // WaitForSeconds in LoadAsync and the camera moves in FixedUpdate both run on scaled time,
        // so resetting the scale here makes them run at normal speed.
        Time.timeScale = 1f;
    }

    void FixedUpdate()
    {
        if (moveToSave)
        {
            // MoveTowards works only in XY. The Vector3 cast gives z 0, so the camera's own z is
            // added back to keep its depth. At 0.3 units per physics step and Unity's default 50
            // steps per second, the camera moves about 15 units per second.
            Camera.main.transform.position = (Vector3)Vector2.MoveTowards(Camera.main.transform.position, SaveTarget.position, 0.3f) + new Vector3(0f, 0f, Camera.main.transform.position.z);

        }
        if (moveToStart)
        {
            Camera.main.transform.position = (Vector3)Vector2.MoveTowards(Camera.main.transform.position, StartTarget.position, 0.3f) + new Vector3(0f, 0f, Camera.main.transform.position.z);

        }
        if (moveToOptions)
        {
            Camera.main.transform.position = (Vector3)Vector2.MoveTowards(Camera.main.transform.position, OptionsTarget.position, 0.4f) + new Vector3(0f, 0f, Camera.main.transform.position.z);

        }
    }
    public void ExitGame()
    { Application.Quit(); }

    public void NewGame()
    {
        SelectNewLoad.SetActive(true);
        moveToSave = true; 
        moveToStart = false;
    }

    public void cancelNewGame()
    {
        SelectNewLoad.SetActive(false);
        SelectWorldOptions.SetActive(false);
        moveToStart = true;
        moveToSave= false;
    }

    public void LoadGame()
    {
        SelectSavedLoad.SetActive(true);
        moveToSave = true;
        moveToStart = false;
    }


    public void cancelLoadGame()
    {
        SelectSavedLoad.SetActive(false);
        moveToStart = true;
        moveToSave = false;
    }

    public void MoveToOptions()
    {
        moveToStart = false;
        moveToOptions = true;
    }
    public void BackFromOptions()
    {
        moveToStart = true;
        moveToOptions = false;
    }

    /// <summary>
    /// An index other than 1, 2 or 3 writes no keys and leaves the earlier slot values in
    /// PlayerPrefs, but the game is still created.
    /// </summary>
    public void NewGameSave(int index) 
    {
            switch (index)
            {
                case 1:
                    PlayerPrefs.SetInt("indexSave", 1);
                PlayerPrefs.SetInt("NewGame", 1);
            break;
                case 2:
                    PlayerPrefs.SetInt("indexSave", 2);
                PlayerPrefs.SetInt("NewGame", 1);
            break;
                case 3:
                    PlayerPrefs.SetInt("indexSave", 3);
                PlayerPrefs.SetInt("NewGame", 1);
            break;
            }
        createGame();
    }

    public void LoadGameSave(int index)
    {
        switch (index)
        {
            case 1:
                PlayerPrefs.SetInt("indexSave", 1);
                PlayerPrefs.SetInt("NewGame", 0);
                break;
            case 2:
                PlayerPrefs.SetInt("indexSave", 2);
                PlayerPrefs.SetInt("NewGame", 0);
                break;
            case 3:
                PlayerPrefs.SetInt("indexSave", 3);
                PlayerPrefs.SetInt("NewGame", 0);
                break;
        }
        loadIcon.SetActive(true);
        StartCoroutine(LoadAsync(1));
    }

    public void createGame()
    {
        // Stores a fixed width of 500 under the "width" key, then shows the loading icon and loads
        // build index 1.
        PlayerPrefs.SetInt("width", 500);
        loadIcon.SetActive(true);
        StartCoroutine(LoadAsync(1));
    }

    IEnumerator LoadAsync(int sceneIndex)
    {
        // Waits two seconds of scaled time before the load starts. The loop then yields once per
        // frame until Unity reports that the new scene, which replaces this one, has finished
        // loading.
        yield return new WaitForSeconds(2);
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
            yield return null;
    }
}
