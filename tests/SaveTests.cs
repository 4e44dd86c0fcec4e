using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void NewWorldIsSavedAndLoadsBack()
    {
        ProceduralTiles world = Play.NewGame(1);
        WorldMapData data = SaveSystem.LoadMap();
        Assert.Equal(world.TileMapArray, data.TileMapArray);
        Assert.Equal(world.BackgroundTileMapArray, data.BackgroundTileMapArray);
        Assert.Equal(world.LightValues, data.LightValues);
        Assert.Equal((500, 360, world.seed), (data.Width, data.Height, data.seed));
        Assert.Equal((50f, 100f), (data.PlayerPosX, data.PlayerPosY));
    }

    [Fact]
    public void BinderRefusesAnotherTypeAndEmptySlotLogs()
    {
        PlayerPrefs.SetInt("indexSave", 3);
        string path = Path.Combine(Play.SaveFolder, "world.data.3");
        File.Delete(path);
        Play.Log.Clear();
        Assert.Null(SaveSystem.LoadMap());
        Assert.Contains("Save File not found in - " + Play.SaveFolder + "/world.data.3", Play.Log);

        using (FileStream stream = File.Create(path))
            new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<string> { "not a world" });
        Assert.Throws<SerializationException>(() => SaveSystem.LoadMap());
        File.Delete(path);
    }
}
