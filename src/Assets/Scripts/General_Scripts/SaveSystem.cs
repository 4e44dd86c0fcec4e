using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


/// <summary>
/// Class responsible of manipulating Save and Load methodes to handle world stats across different scenes.
/// </summary>
public static class SaveSystem
{
    /// <summary>
    /// Saves current map being generated.
    /// </summary>
    /// <param name="map"> Instance of our ProceduralTiles class </param>
    public static void SaveMap(ProceduralTiles map)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/world.data." + PlayerPrefs.GetInt("indexSave").ToString(), FileMode.Create);

        WorldMapData data = new WorldMapData(map);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Loads saved map if exists.
    /// </summary>
    /// <returns> Returns a save-version of a map </returns>
    public static WorldMapData LoadMap()
    {
        string path = Application.persistentDataPath + "/world.data." + PlayerPrefs.GetInt("indexSave").ToString();
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            FileStream stream= new FileStream(path, FileMode.Open);

            WorldMapData data = formatter.Deserialize(stream) as WorldMapData;
            stream.Close();

            return data;
        }
        else
            Debug.Log("Save File not found in - " + path);

        return null;
    }

    /// <summary>
    /// Restricts deserialization to the types a save file is expected to hold.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(WorldMapData).FullName)
                return typeof(WorldMapData);
            if (typeName == typeof(int[,]).FullName)
                return typeof(int[,]);
            throw new SerializationException("Unexpected type in save file - " + typeName);
        }
    }
}
