/*
 * Holds a snapshot of a generated map (tile, background and light grids, size, seed and player
 * position) in a form BinaryFormatter can write and read back.
 */
using System;
using UnityEngine;

/// <summary>
/// Class to Serialize and Deserialize map-stats across a different scenes.
/// </summary>
[System.Serializable]
public class WorldMapData
{
    /// <summary>
    /// The loader's binder accepts only WorldMapData and int[,], so a new field should stay an
    /// int[,] or a primitive; another type would throw on load.
    /// </summary>
    private int[,] tileMapArray, backgroundTileMapArray, lightValues;

    private int height, width;

    public float seed;
    private float playerPosX, playerPosY;

    public int[,] TileMapArray
    {
        get { return tileMapArray; }
        set { tileMapArray = value; }
    }


    public int[,] BackgroundTileMapArray
    {
        get { return backgroundTileMapArray; }
        set { backgroundTileMapArray = value; }
    }

    public int[,] LightValues
    {
        get { return lightValues; }
        set { lightValues = value; }
    }

    public int Height
    {
        get { return height; }
        set { height = value; }
    }

    public int Width
    {
        get { return width; }
        set { width = value; }
    }

    public float PlayerPosX
    {
        get { return playerPosX; }
        set { playerPosX = value; }
    }

    public float PlayerPosY
    {
        get { return playerPosY; }
        set { playerPosY = value; }
    }

    /// <summary>
    /// Constructor of the class
    /// </summary>
    /// <param name="map"> Reference of generated procedural map </param>
    public WorldMapData(ProceduralTiles map)
    {
        tileMapArray = map.TileMapArray;
        backgroundTileMapArray = map.BackgroundTileMapArray;
        height = map.height;
        width = map.width;
        lightValues = map.LightValues;
        // The position is kept as two floats rather than a Unity vector, which keeps it within the
        // types the binder allows.
        playerPosX = map.PlayerPos.x;
        playerPosY = map.PlayerPos.y;
        seed = map.seed;
    }

}
