using UnityEngine;
using Xunit;

public class MenuTests
{
    private static void OpenAndCancel(string open, string cancel, string panel)
    {
        Play.Menu();
        Play.Do("click MenuSceneController " + open, "frames 10");
        Assert.True(GameObject.Find(panel).activeSelf);
        Assert.Equal(3f, Play.Position("Main Camera").x, 3);
        Assert.Equal(-10f, Play.Position("Main Camera").z);
        Play.Do("click MenuSceneController " + cancel, "frames 10");
        Assert.Null(GameObject.Find(panel));
        Assert.Equal(0f, Play.Position("Main Camera").x, 3);
    }

    [Fact]
    public void NewGameSlotShowsPanelAndLoadsWorldAfterTwoSeconds()
    {
        OpenAndCancel("NewGame", "cancelNewGame", "SelectNewLoad");

        Play.Do("click MenuSceneController NewGameSave 2");
        Assert.Equal((2, 1, 500), (PlayerPrefs.GetInt("indexSave"), PlayerPrefs.GetInt("NewGame"), PlayerPrefs.GetInt("width")));
        Assert.NotNull(GameObject.Find("LoadIcon"));
        Play.Do("frames 100");
        Assert.Equal(0, Play.Scene);
        Play.Do("frames 1");
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void LoadGameSlotLoadsAfterTwoSecondsAndEmptySlotLogs()
    {
        System.IO.File.Delete(System.IO.Path.Combine(Play.SaveFolder, "world.data.3"));
        OpenAndCancel("LoadGame", "cancelLoadGame", "SelectSavedLoad");

        Play.Do("click MenuSceneController LoadGameSave 3");
        Assert.Equal((3, 0), (PlayerPrefs.GetInt("indexSave"), PlayerPrefs.GetInt("NewGame")));
        Assert.NotNull(GameObject.Find("LoadIcon"));
        Play.Do("frames 101");
        Assert.Equal(1, Play.Scene);
        Assert.Contains("Save File not found in - " + Play.SaveFolder + "/world.data.3", Play.Log);
        Assert.Contains(Play.Log, line => line.StartsWith("NullReferenceException"));
    }

    [Fact]
    public void OptionsSlidesCameraThereAndBack()
    {
        Play.Menu();
        Play.Do("click MenuSceneController MoveToOptions", "frames 60");
        Assert.Equal(-20f, Play.Position("Main Camera").x, 3);
        Assert.Equal(-10f, Play.Position("Main Camera").z);
        Play.Do("click MenuSceneController BackFromOptions", "frames 70");
        Assert.Equal(0f, Play.Position("Main Camera").x, 3);
    }

    [Fact]
    public void ExitGameQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Play.Menu();
        Play.Do("click MenuSceneController ExitGame");
        Assert.True(quit);
    }

    [Fact]
    public void BackdropFollowsCameraAndCubeTurns()
    {
        Play.Menu();
        Play.Do("click MenuSceneController MoveToOptions", "frames 10");
        Assert.Equal(-4f, Play.Position("Main Camera").x, 3);
        Assert.Equal(-21.33f - 2f, Play.Position("Background1").x, 3);
        Assert.Equal(21.33f - 2f, Play.Position("Background3").x, 3);
        Assert.Equal(1f, Play.Position("Background2").y, 3);
        Assert.Equal(0.25f * 11, GameObject.Find("Cube").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ParallaxWrapsBackgroundsBothWays()
    {
        Play.Menu();
        Transform camera = GameObject.Find("Main Camera").transform;
        camera.position = new Vector3(100f, 10f);
        Play.Do("frames 2");
        Assert.Equal(-21.33f + 63.99f + 50f, Play.Position("Background1").x, 2);
        Assert.Equal(0f + 63.99f + 50f, Play.Position("Background2").x, 2);
        Assert.Equal(21.33f + 63.99f + 50f, Play.Position("Background3").x, 2);
        Assert.Equal(1f + 2f, Play.Position("Background1").y, 3);
        camera.position = new Vector3(0f, 0f);
        Play.Do("frames 2");
        Assert.Equal(-21.33f, Play.Position("Background1").x, 2);
        Assert.Equal(21.33f, Play.Position("Background3").x, 2);
    }
}
