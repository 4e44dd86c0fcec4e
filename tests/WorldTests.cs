/*
 * Checks world generation, saving and loading through the menu flow. A new slot must produce a 500
 * by 360 map whose arrays, tilemaps, light texture and borders agree. Reloading must restore the
 * arrays, seed and player position, and SaveMap must persist later edits. The loader must reject a
 * file holding another serialised type. Deleting slot 1's file first forces generation instead of
 * a load.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class WorldTests
{
    [Fact]
    public void NewWorldIsGeneratedAndSaved()
    {
        File.Delete(Path.Combine(Play.SaveFolder, "world.data.1"));
        // With no extra frames the player is still at his spawn point of 50, 100.
        ProceduralTiles world = Play.NewGame(1, frames: 0);
        Assert.Equal(new Vector3(50f, 100f, 0f), Play.Position("Player"));
        Assert.Equal((500, 360), (world.TileMapArray.GetLength(0), world.TileMapArray.GetLength(1)));
        int caves = 0, grass = 0, trees = 0;
        for (int x = 0; x < 500; x++)
        {
            // Reads each background column from the top, drops the empty cells, and expects three
            // cells of id 1, then only id 7.
            int[] column = Enumerable.Range(0, 360).Reverse().Select(y => world.BackgroundTileMapArray[x, y]).SkipWhile(id => id == 0).ToArray();
            Assert.Equal(new[] { 1, 1, 1 }, column.Take(3));
            Assert.All(column.Skip(3), id => Assert.Equal(7, id));
            for (int y = 0; y < 360; y++)
            {
                int id = world.TileMapArray[x, y];
                // A cave is an empty front cell with a background behind it.
                caves += id == 0 && world.BackgroundTileMapArray[x, y] != 0 ? 1 : 0;
                grass += id == 17 ? 1 : 0;
                trees += id == 18 ? 1 : 0;
                // Ids below 17 take their name from materialTilesArray, 17 is V, 18 is T and 0 is
                // no tile; every front cell must match its tilemap this way.
                Assert.Equal(id == 0 ? null : id < 17 ? world.materialTilesArray[id].name : id == 17 ? "V" : "T",
                    world.mainTileMap.GetTile(new Vector3Int(x, y))?.name);
            }
        }
        Assert.True(caves > 1000 && grass > 10 && trees > 0, $"caves {caves}, grass {grass}, trees {trees}");

        Texture2D light = world.lightShaderMaterials[0].GetTexture("_LightTexture");
        Assert.Same(light, world.lightShaderMaterials[1].GetTexture("_LightTexture"));
        // A buried pixel shows the colour for its stored light value, and the top row is fully lit
        // at level 5.
        Assert.Equal(world.DegradeeColors[world.LightValues[120, 10]], light.GetPixel(120, 10));
        Assert.Equal(world.DegradeeColors[5], light.GetPixel(120, 359));
        // The world borders sit at columns 50 and 450.
        Assert.Equal(50 * Scenes.CellSize, Play.Position("LeftWorldBorder").x, 3);
        Assert.Equal(450 * Scenes.CellSize, Play.Position("RightWorldBorder").x, 3);
        Assert.True(File.Exists(Path.Combine(Play.SaveFolder, "world.data.1")));
    }

    [Fact]
    public void LoadRestoresSavedWorld()
    {
        ProceduralTiles world = Play.NewGame(1);
        int[,] front = world.TileMapArray, back = world.BackgroundTileMapArray, lights = world.LightValues;
        float seed = world.seed;
        // Exits to the menu and loads slot 1; the 101 frames cover the same delay the New Game
        // path waits for.
        Play.Do("click SceneControlls ExitGame", "frames 1", "click MenuSceneController LoadGameSave 1", "frames 101");

        ProceduralTiles loaded = Play.Find<ProceduralTiles>("World");
        Assert.NotSame(world, loaded);
        Assert.Equal(front, loaded.TileMapArray);
        Assert.Equal(back, loaded.BackgroundTileMapArray);
        Assert.Equal(lights, loaded.LightValues);
        Assert.Equal((seed, 500, 360), (loaded.seed, loaded.width, loaded.height));
        // Without SaveMap, the player comes back at the spawn point rather than where he landed.
        Assert.Equal(new Vector3(50f, 100f, 0f), Play.Position("Player"));
        (int x, int y) = (200, 100);
        Assert.Equal(loaded.materialTilesArray[back[x, y]]?.name, loaded.backTileMap.GetTile(new Vector3Int(x, y))?.name);
        Assert.Equal(loaded.DegradeeColors[lights[x, y]], loaded.lightShaderMaterials[0].GetTexture("_LightTexture").GetPixel(x, y));
        Assert.Equal(50 * Scenes.CellSize, Play.Position("LeftWorldBorder").x, 3);
    }

    [Fact]
    public void SaveMapStoresEditsAndPlayerPosition()
    {
        ProceduralTiles world = Play.FlatGame(2);
        (int x, int ground) = Play.Ground();
        Play.Scroll(-1);
        Play.ClickCell(0, x + 3, ground + 5);
        // With the last argument false, the tile goes to the back layer, which is checked below as
        // V.
        world.SetTile(17, Play.Cell(x + 4, ground + 5), false);
        Play.Do("click World SaveMap");
        Vector3 saved = Play.Position("Player");
        // He walks away after saving, so a matching position proves the saved value is the one
        // restored.
        Play.Do("key D down", "frames 20", "key D up", "click SceneControlls ExitGame", "frames 1", "click MenuSceneController LoadGameSave 2", "frames 101");

        ProceduralTiles loaded = Play.Find<ProceduralTiles>("World");
        Assert.Equal(saved, Play.Position("Player"));
        Assert.Equal("D", loaded.mainTileMap.GetTile(new Vector3Int(x + 3, ground + 5)).name);
        Assert.Equal("V", loaded.backTileMap.GetTile(new Vector3Int(x + 4, ground + 5)).name);
        // x + 20 lies inside FlatGame's cleared strip of 25 cells on each side. The stone floor
        // and the air above it survive the reload.
        Assert.Equal("S", loaded.mainTileMap.GetTile(new Vector3Int(x + 20, ground)).name);
        Assert.Null(loaded.mainTileMap.GetTile(new Vector3Int(x + 20, ground + 1)));
    }

    [Fact]
    public void BinderRefusesAnotherType()
    {
        // Points the loader at slot 3 through the indexSave preference, then writes a list of
        // strings where a world is expected. Loading must throw SerializationException.
        PlayerPrefs.SetInt("indexSave", 3);
        string path = Path.Combine(Play.SaveFolder, "world.data.3");
        using (FileStream stream = File.Create(path))
            new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<string> { "not a world" });
        Assert.Throws<SerializationException>(() => SaveSystem.LoadMap());
        File.Delete(path);
    }
}
