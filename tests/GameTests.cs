using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void PauseStopsFixedStepsAndResumeRestartsThem()
    {
        ProceduralTiles world = Play.FlatGame();
        (int x, int ground) = Play.Ground();
        Play.Scroll(1);
        Play.Do("key Escape down", "frames 1", "key Escape up");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));

        Transform player = GameObject.Find("Player").transform;
        player.position += new Vector3(0f, 1f);
        Vector3 lifted = player.position;
        Play.ClickCell(0, x + 2, ground);
        Play.Do("key D down", "frames 20", "key D up");
        Assert.Equal(lifted, player.position);
        Assert.NotNull(world.mainTileMap.GetTile(new Vector3Int(x + 2, ground)));

        Play.Do("click SceneControlls Resume", "frames 30");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(lifted.y - 1f, player.position.y, 3);
    }

    [Fact]
    public void LightingButtonsSwapSpritesAndMaterials()
    {
        Play.NewGame(1, frames: 1);
        Play.Do("click SceneControlls DynamicTextureON", "click World DynamicTexture");
        Assert.Equal(("ON", false), (Play.Find<Image>("ON_Button").sprite.name, Play.Find<Button>("ON_Button").enabled));
        Assert.Equal(("off", true), (Play.Find<Image>("OFF_Button").sprite.name, Play.Find<Button>("OFF_Button").enabled));
        ProceduralTiles world = Play.Find<ProceduralTiles>("World");
        Assert.Equal("DynamicLight", world.mainTileMap.GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().material.name);
        Assert.Equal("DynamicLight", world.backTileMap.GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().material.name);

        Play.Do("click SceneControlls DynamicTextureOFF", "click World StaticTexture");
        Assert.Equal(("on", true), (Play.Find<Image>("ON_Button").sprite.name, Play.Find<Button>("ON_Button").enabled));
        Assert.Equal(("OFF", false), (Play.Find<Image>("OFF_Button").sprite.name, Play.Find<Button>("OFF_Button").enabled));
        Assert.Equal("StaticLight", world.mainTileMap.GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().material.name);
        Assert.Equal("StaticLight", world.backTileMap.GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().material.name);
    }

    [Fact]
    public void ExitGameGoesBackToMenuFromPause()
    {
        Play.NewGame(1, frames: 1);
        Play.Do("key Escape down", "frames 1", "key Escape up", "click SceneControlls ExitGame", "frames 1");
        Assert.Equal(0, Play.Scene);
        Assert.NotNull(GameObject.Find("MenuSceneController"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FpsCounterShowsFramesPerSecond()
    {
        Play.NewGame(1, frames: 1);
        Assert.Equal("FPS : 50", Play.Find<TMPro.TextMeshProUGUI>("FPS").text);
    }

    [Fact]
    public void CaptureCameraSnapsToPixelsOnBothSidesOfZero()
    {
        Play.NewGame(1, frames: 1);
        Play.Do("key Escape down", "frames 1", "key Escape up");
        Transform player = GameObject.Find("Player").transform;
        player.position = new Vector3(3.15f, 2.3f);
        Play.Do("frames 1");
        Assert.Equal(3f + 1f / 9f, Play.Position("Capture Camera").x, 4);
        Assert.Equal(2f + 2f / 9f, Play.Position("Capture Camera").y, 4);
        player.position = new Vector3(-3.15f, -2.3f);
        Play.Do("frames 1");
        Assert.Equal(-3f - 1f / 9f, Play.Position("Capture Camera").x, 4);
        Assert.Equal(-2f - 2f / 9f, Play.Position("Capture Camera").y, 4);
    }

    private static float Distance(Vector3 a, Vector3 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    [Fact]
    public void MetalBallMovesTowardTrackPoint()
    {
        Play.NewGame(1, frames: 1);
        Vector3 ball = Play.Position("MetalBall");
        Play.Do("frames 1");
        Vector3 target = Play.Position("TrackPoint");
        Assert.Equal(4f * 0.02f, Distance(ball, Play.Position("MetalBall")), 3);
        Assert.Equal(Distance(ball, target) - 4f * 0.02f, Distance(Play.Position("MetalBall"), target), 3);
        Assert.Equal(1.5f, Play.Find<Animator>("MetalBall").speed);
    }
}
