/*
 * Generates, saves, loads and edits a two-layer 2D tile world together with a per-cell light map
 * that shader materials read. On the first frame it either builds a world from a random seed or
 * restores saved data. Generation turns layered Perlin noise into surface heights and fills front
 * and back grids. It then assigns stone, carves caves into the front grid only, spreads light from
 * every empty cell, renders the light levels into a texture, and adds trees and grass. Integer
 * tile IDs in the grids decode by range into the serialized tile arrays. DeleteTile and SetTile
 * edit single cells, and front deletions also update the light.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = UnityEngine.Random;

/// <summary>
/// All methods share four grids of the same width × height: front tile IDs, back tile IDs, light
/// levels, and the pixels of lightMapTexture. Generation and loading fill all four. DeleteTile and
/// SetTile then edit them one cell at a time, and only a front deletion feeds the lighting
/// updaters.
/// </summary>
public class ProceduralTiles : MonoBehaviour {
    /// <summary>
    /// Its transform is set from saved data on load and read on save. On a new game, its
    /// PlayerScript is asked to reposition once the map has been built.
    /// </summary>
    [SerializeField] private GameObject player;
    /// <summary>
    /// Front layer, drawn from tileMapArray. It is the only layer that takes part in lighting, and
    /// UpdateLightMapToSet checks it for an existing tile before darkening.
    /// </summary>
    public Tilemap mainTileMap;
    /// <summary>
    /// Back layer, drawn from backgroundTileMapArray. Deleting a tile here changes neither
    /// lightValues nor the texture.
    /// </summary>
    public Tilemap backTileMap;
    /// <summary>
    /// Tile IDs in the grids index these arrays in this order. With M material, B block and G grass
    /// tiles, IDs 0 to M-1 pick materialTilesArray[ID]. IDs M to M+B-1 pick blocksTilesArray[ID-M],
    /// IDs M+B to M+B+G-1 pick grassTile, and anything higher picks treeTile[ID-(M+B+G)]. Resizing
    /// or reordering any of these arrays changes what stored IDs decode to.
    /// </summary>
    public RuleTile[] materialTilesArray;
    public RuleTile[] blocksTilesArray;
    /// <summary>
    /// Decoration tiles placed on level ground during generation. Their IDs come after every
    /// material, block and grass ID.
    /// </summary>
    public Tile[] treeTile;
    /// <summary>
    /// Decoration tiles whose IDs follow directly after the material and block ranges.
    /// </summary>
    public Tile[] grassTile;

    /// <summary>
    /// The getter and setter pass the array reference itself, not a copy. Writes through the
    /// returned array therefore change the same grid that painting, saving and edits use.
    /// </summary>
    public int[,] TileMapArray {
        get { return tileMapArray; }
        set { tileMapArray = value; }
    }

    /// <summary>
    /// Back grid. It never receives caves, so after generation it stays solid everywhere below the
    /// surface.
    /// </summary>
    public int[,] BackgroundTileMapArray {
        get { return backgroundTileMapArray; }
        set { backgroundTileMapArray = value; }
    }

    /// <summary>
    /// Light level per cell, used as an index into DegradeeColors. LoadTilemap assigns the loaded
    /// levels through this setter, which replaces the array the incremental updaters write into.
    /// </summary>
    public int[,] LightValues {
        get { return lightValues; }
        set { lightValues = value; }
    }

    /// <summary>
    /// SaveMap sets this from the player's transform just before the save call, so it holds the
    /// position at the moment of saving.
    /// </summary>
    public Vector2 PlayerPos {
        get { return playerPos; }
        set { playerPos = value; }
    }

    public Vector2Int offset;
    /// <summary>
    /// Serves both as the number of grid rows and as an offset added to every surface height.
    /// Raising it lifts the terrain as well as enlarging the grid above it.
    /// </summary>
    public int height = 0;
    public int width;
    /// <summary>
    /// Subtracted from every surface height after clamping. With height 200 and TerrainHeight 120,
    /// a clamped noise value of 38 puts the surface at row 118.
    /// </summary>
    public int TerrainHeight;
    /// <summary>
    /// maxHeight and minHeight bound the rounded noise sum before the height offsets are applied.
    /// They do not bound the final row.
    /// </summary>
    [Header("Variables De Generacion de terreno : ")] public float maxHeight;

    public float minHeight;
    /// <summary>
    /// Base sampling step along x for the first octave. Each further octave multiplies it by
    /// lacunarity.
    /// </summary>
    public float frequency;
    /// <summary>
    /// A column's base amplitude is minAmplitude plus its continentalness noise times maxAmplitude,
    /// so it ranges roughly from minAmplitude to minAmplitude + maxAmplitude. maxAmplitude also
    /// normalises the amplitude inside the cave threshold.
    /// </summary>
    public float maxAmplitude;
    public float minAmplitude;
    /// <summary>
    /// Divides x, and y for the 2D version, before sampling continentalness noise, so larger values
    /// give wider, slower-changing regions. At 100, column 250 samples position 2.5.
    /// </summary>
    public float divisionForContinentalness;
    /// <summary>
    /// Compared as a float in the octave loop, so a fractional count rounds up: 2.5 runs octaves 0,
    /// 1 and 2.
    /// </summary>
    public float octaves;
    /// <summary>
    /// Factor applied to the sampling frequency after each octave.
    /// </summary>
    public float lacunarity;
    /// <summary>
    /// Factor applied to the amplitude after each octave. Below 1, each later octave adds smaller
    /// detail on top of the earlier ones.
    /// </summary>
    public float persistence;
    /// <summary>
    /// Scales the seed-shifted cell coordinates passed to the cave noise, so higher values make the
    /// noise change over fewer cells.
    /// </summary>
    [Header("Generacion de cuevas :")] public float caveFrequency;
    /// <summary>
    /// Base cave threshold. A solid cell is carved when its cave noise exceeds caveAmplitude * (1 +
    /// amplitude / maxAmplitude), where the amplitude comes from 2D continentalness.
    /// </summary>
    public float caveAmplitude;

    /// <summary>
    /// Moved by CreateTilemap and LoadTilemap to one cell above the surface at column 50. The right
    /// border uses column width - 50 the same way.
    /// </summary>
    [SerializeField] private GameObject leftWorldBorder;
    [SerializeField] private GameObject rightWorldBorder;

    /// <summary>
    /// Random on a new game and restored on load. It shifts every noise lookup, so the same seed
    /// and settings rebuild the same surface heights.
    /// </summary>
    public float seed;
    public bool debug;

    /// <summary>
    /// Every material here receives the light texture under _LightTexture. DynamicTexture and
    /// StaticTexture assign entries 0 and 1 to the tilemap renderers, so the list needs at least
    /// two.
    /// </summary>
    public List<Material> lightShaderMaterials;
    /// <summary>
    /// Front grid indexed [x, y], with y growing upward: rows above a column's surface are air. A
    /// value of 0 means empty, and during generation an empty cell is a light source.
    /// </summary>
    private int[,] tileMapArray;
    private int[,] backgroundTileMapArray;
    /// <summary>
    /// Light level per cell. Every value must stay a valid DegradeeColors index, because texture
    /// building reads the colour at that index directly.
    /// </summary>
    private int[,] lightValues;
    /// <summary>
    /// Light palette indexed by level. Its count limits how many rings light spreads, never more
    /// than four beyond the source. Sources are written at level 5, so building the texture needs
    /// at least six colours.
    /// </summary>
    public List<Color> DegradeeColors;
    public static float heightSpawn;
    public static int playerPosition = 50;
    /// <summary>
    /// The single texture kept after LoadATexture2DWith. The incremental update methods edit its
    /// pixels in place instead of rebuilding it.
    /// </summary>
    private Texture2D lightMapTexture;
    public int indexSave;
    private Vector2 playerPos;

    /// <summary>
    /// Lets the create-or-load step in Update run only once.
    /// </summary>
    private bool isFirstUpdate = true;

    private void Start() {
    }

    /// <summary>
    /// Unity calls Start on the scene's objects before the first Update, so the world is built or
    /// loaded after those objects have initialised. The flag is cleared before the work so the step
    /// cannot repeat. PlayerPrefs.GetInt returns 0 for a missing key, so unless NewGame is exactly
    /// 1 the saved map is loaded.
    /// </summary>
    private void Update() {
        if (isFirstUpdate) {
            isFirstUpdate = false;
            if (PlayerPrefs.GetInt("NewGame") == 1) {
                // Order matters here. The width from PlayerPrefs must be set before CreateTilemap
                // sizes its arrays, and the player is repositioned on the finished map. The save
                // runs last so it records the generated grids and the repositioned player.
                width = PlayerPrefs.GetInt("width");
                CreateTilemap();
                player.GetComponent<PlayerScript>().reposition();
                SaveMap();
            } else {
                LoadTilemap();
            }
        }
    }

    /// <summary>
    /// Computes one surface row per column. For each x it sums octaves of Perlin noise along a
    /// single noise row chosen by the seed, starting from the column's continentalness amplitude.
    /// It then rounds, clamps to [minHeight, maxHeight] and adds height - TerrainHeight. Example
    /// with two octaves, frequency 0.05, lacunarity 2, persistence 0.5 and amplitude 20 at x = 10:
    /// PerlinNoise(0.5, seed) * 20 + PerlinNoise(1.0, seed) * 10.
    /// </summary>
    private int[] FractalNoise(int width, float seed) {
        var continentalness = continentalness1D(width, seed);
        var FractalNoise = new int[width];
        for (var x = 0; x < width; x++) {
            var noiseHeight = 0f;
            // Local copies start from the frequency field and this column's amplitude and are
            // rescaled per octave. The fields themselves stay unchanged between columns.
            var frequency1 = frequency;
            var amplitude1 = continentalness[x];
            for (var i = 0; i < octaves; i++) {
                // Sampling x * frequency1 with the seed as the second coordinate keeps every
                // column on one noise row, so neighbouring columns get smoothly related heights.
                var posinoise = x * frequency1;
                noiseHeight += Mathf.PerlinNoise(posinoise, seed) * amplitude1;
                frequency1 *= lacunarity;
                amplitude1 *= persistence;
            }

            // When the bounds are whole numbers, the clamped value is already integral, and the
            // conversion below adds no further rounding.
            noiseHeight = math.clamp(math.round(noiseHeight), minHeight, maxHeight);

            // Any row at or above the grid height makes the whole column solid in
            // SetTileMapOnArray. A negative row leaves the column all air.
            FractalNoise[x] = Convert.ToInt32(noiseHeight) + height - TerrainHeight;
        }

        return FractalNoise;
    }


    /// <summary>
    /// Gives each column a base amplitude from low-frequency noise. It samples x /
    /// divisionForContinentalness at seed + 1000 and maps the roughly 0..1 value to minAmplitude +
    /// value * maxAmplitude. With minAmplitude 5, maxAmplitude 20 and noise 0.5, the amplitude is
    /// 15. Only the amplitudes are returned; the raw noise values stay local.
    /// </summary>
    private float[] continentalness1D(int width, float seed) {
        var continentalnessValues = new float[width];
        var AmplitudesArray = new float[width];
        for (var x = 0; x < width; x++) {
            // The 1000 offset on the second coordinate samples a different noise row from the
            // height octaves, so amplitude and height do not follow the same curve.
            continentalnessValues[x] = Mathf.PerlinNoise(x / divisionForContinentalness, seed + 1000);
            AmplitudesArray[x] = minAmplitude + continentalnessValues[x] * maxAmplitude;
        }

        return AmplitudesArray;
    }

    /// <summary>
    /// 2D counterpart used for caves. It samples at (x / divisionForContinentalness + seed, y /
    /// divisionForContinentalness + seed) and maps the result to an amplitude the same way as
    /// continentalness1D. Here the seed shifts both axes instead of selecting a row.
    /// </summary>
    private float[,] continentalness2D(int width, int height, float seed) {
        var continentalnessValues = new float[width, height];
        var AmplitudesArray = new float[width, height];
        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                continentalnessValues[x, y] = Mathf.PerlinNoise(x / divisionForContinentalness + seed,
                    y / divisionForContinentalness + seed);
                AmplitudesArray[x, y] = minAmplitude + continentalnessValues[x, y] * maxAmplitude;
            }
        }

        return AmplitudesArray;
    }


    /// <summary>
    /// Turns surface rows into a solid/air grid. Cell (i, j) is 1 when j is at or below column i's
    /// surface and 0 above it. Each call allocates a fresh width × height array, which lets
    /// CreateTilemap build independent front and back grids from the same heights.
    /// </summary>
    private int[,] SetTileMapOnArray(int[] fractalNoiseHeight) {
        var tileMapArray = new int[width, height];
        for (var i = 0; i < width; i++) {
            for (var j = 0; j < height; j++) {
                // The surface row itself is solid. With a surface at 118, rows 0 to 118 hold 1 and
                // rows 119 and up hold 0.
                if (j > fractalNoiseHeight[i]) {
                    tileMapArray[i, j] = 0;
                } else {
                    tileMapArray[i, j] = 1;
                }
                
            }
        }

        return tileMapArray;
    }

    /// <summary>
    /// Carves caves in place, touching only solid cells; air stays air. A cell becomes 0 when
    /// Perlin noise at ((i + seed) * caveFrequency, (j + seed) * caveFrequency) exceeds
    /// caveAmplitude * (1 + A / maxAmplitude), where A is the 2D continentalness amplitude.
    /// High-continentalness areas therefore get a higher threshold and fewer caves. The passed
    /// array is modified and returned.
    /// </summary>
    private int[,] MakeCavesOnArray(int[,] tileMapArray) {
        var Amplitudes = continentalness2D(width, height, seed);
        for (var i = 0; i < width; i++) {
            for (var j = 0; j < height; j++) {
                // Example: caveAmplitude 0.3, minAmplitude 0 and continentalness noise 0.5 give A
                // / maxAmplitude = 0.5 and a threshold of 0.3 + 0.15 = 0.45. The cell is then
                // carved when its cave noise is above 0.45.
                if (tileMapArray[i, j] != 0)
                    tileMapArray[i, j] = Mathf.PerlinNoise(
                            (i + seed) * caveFrequency, (j + seed) * caveFrequency) >
                        caveAmplitude + (Amplitudes[i, j] / maxAmplitude) * caveAmplitude
                            ? 0
                            : tileMapArray[i, j];
            }
        }

        return tileMapArray;
    }

    /// <summary>
    /// Marks every empty cell as a light source. CreateTilemap calls it after caves are carved, so
    /// both open sky and cave interiors emit light.
    /// </summary>
    private bool[,] SetLightMapOnArray(int[,] tileMapArray) {
        var tileMapLightsArray = new bool[width, height];
        for (var i = 0; i < width; i++) {
            for (var j = 0; j < height; j++) {
                if (tileMapArray[i, j] == 0) {
                    tileMapLightsArray[i, j] = true;
                } else {
                    tileMapLightsArray[i, j] = false;
                }
            }
        }

        return tileMapLightsArray;
    }

    /// <summary>
    /// Builds the initial light levels. Every light cell is set to 5, then lights rings of cells at
    /// increasing Manhattan distance i, raising each ring cell to at least ColorAmount - 1 - i.
    /// Cells reached by no ring stay 0. With six colours, rings 1 to 4 get levels 4, 3, 2 and 1.
    /// Since no ring level reaches 5, each cell ends at the highest level any source gives it,
    /// whatever order the sources are visited in.
    /// </summary>
    private int[,] GetLightValuesFrom(bool[,] tileMapLightsArray) {
        // A new int array starts at zero, so unlit cells map to DegradeeColors[0].
        var LightValues = new int[width, height];
        var ColorAmount = DegradeeColors.Count;
        //Setting lights To the cave
        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                if (tileMapLightsArray[x, y]) {
                    LightValues[x, y] = ColorAmount;
                    LightValues[x, y] = 5;
                    // Rings run only while i < ColorAmount - 1, and the switch handles rings 0 to
                    // 4 only, so palette colours beyond six add no reach.
                    for (var i = 0; i < ColorAmount - 1; i++) {
                        // Stops all further rings for this source once i reaches the source's x or
                        // y, or its distance width - x or height - y. This keeps every index below
                        // in range. A source at x = 2 lights rings 0 and 1 only. A source in row 0
                        // or column 0 keeps its own level and lights nothing else.
                        if (i >= x || i >= y || i >= width - x || i >= height - y) {
                            break;
                        }

                        int xt, yt;
                        // Each case writes exactly the cells at Manhattan distance i: the four
                        // straight neighbours at distance i plus the off-axis offsets whose
                        // absolute x and y add up to i.
                        switch (i) {
                            // Ring 0 is the source cell itself.
                            case 0:
                                LightValues[x, y] = 5;
                                break;
                            case 1:
                                // 0+1*2+0 = 4 Block Range
                                xt = x + i;
                                yt = y;
                                // Raise-only update: a cell keeps any higher level already set by
                                // another source, so overlapping sources brighten each other
                                // rather than overwrite.
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y + i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y - i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                break;
                            case 2:
                                // 1*2+0*4+1*2+0 = 8 Block Range
                                xt = x + i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y + i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y - i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                // Diagonal cells at (±1, ±1) complete the distance-2 ring, which
                                // receives ColorAmount - 3, that is 3 with six colours.
                                xt = x + i - 1;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 1;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                break;
                            case 3:
                                // 2*2+0*4+2*2+1*4+0 = 12 Block Range
                                xt = x + i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y + i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y - i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                // Offsets (±2, ±1) and (±1, ±2) are the eight off-axis cells at
                                // distance 3, each raised to ColorAmount - 4.
                                xt = x + i - 1;
                                yt = y + i - 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 2;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y - i + 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 2;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 1;
                                yt = y - i + 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 2;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y + i - 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 2;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                break;
                            case 4:
                                xt = x + i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i;
                                yt = y;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y + i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x;
                                yt = y - i;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                // Offsets (±3, ±1), (±2, ±2) and (±1, ±3) are the twelve off-axis
                                // cells at distance 4, so this ring covers sixteen cells in all.
                                xt = x + i - 3;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 2;
                                yt = y + i - 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 1;
                                yt = y + i - 3;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 3;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 2;
                                yt = y - i + 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y - i + 3;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 3;
                                yt = y - i + 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 2;
                                yt = y - i + 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x + i - 1;
                                yt = y - i + 3;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 3;
                                yt = y + i - 1;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 2;
                                yt = y + i - 2;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                xt = x - i + 1;
                                yt = y + i - 3;
                                LightValues[xt, yt] = LightValues[xt, yt] < ColorAmount - 1 - i
                                    ? ColorAmount - 1 - i
                                    : LightValues[xt, yt];
                                break;
                        }
                    }
                }
            }
        }

        return LightValues;
    }

    /// <summary>
    /// Builds a new width × height texture with one pixel per cell, coloured DegradeeColors[level].
    /// Point filtering keeps each cell a hard-edged block instead of blending neighbouring levels.
    /// The texture is also stored in lightMapTexture, so calling this replaces the texture the
    /// incremental update methods edit.
    /// </summary>
    private Texture2D LoadATexture2DWith(int[,] LightValues) {
        var lightMap = new Texture2D(width, height);
        lightMap.filterMode = FilterMode.Point;
        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                // List indexing throws for a level outside 0..DegradeeColors.Count - 1. That is
                // why the level 5 written at light sources needs at least six colours.
                lightMap.SetPixel(x, y, DegradeeColors[LightValues[x, y]]); 
            }
        }

        lightMapTexture = lightMap;
        // Apply uploads the pixel changes to the GPU; materials show only what has been applied.
        lightMapTexture.Apply();
        lightMap.Apply();
        return lightMap;
    }

    /// <summary>
    /// Runs after a front tile is removed at position. It spreads light from that cell into
    /// lightValues using the same rings and raise-only rule as generation, except that the centre
    /// is raised to ColorAmount - 1 instead of being set to 5. It then passes the same position to
    /// UpdateTexture2D, which brightens the matching pixels, and returns the shared texture.
    /// </summary>
    private Texture2D UpdateLightMapToDelete(Vector2Int position) {
        var ColorAmount = DegradeeColors.Count;
        //Setting lights To the cave
        for (var i = 0; i < ColorAmount - 1; i++) {
            var x = position.x;
            var y = position.y;
            // Same edge rule as generation: fewer rings are written near the border, and at x = 0
            // or y = 0 not even the centre is raised.
            if (i >= x || i >= y || i >= width - x || i >= height - y) {
                break;
            }

            int xt, yt;
            switch (i) {
                case 0:

                    // The centre is raised to the top level ColorAmount - 1 unless it is already
                    // higher.
                    lightValues[x, y] = lightValues[x, y] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[x, y];

                    break;
                case 1:
                    // 0+1*2+0 = 4 Block Range
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];

                    break;
                case 2:
                    // 1*2+0*4+1*2+0 = 8 Block Range
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    break;
                case 3:
                    // 2*2+0*4+2*2+1*4+0 = 12 Block Range
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 2;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 2;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 2;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 2;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    break;
                case 4:
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 3;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 2;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y + i - 3;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 3;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 2;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y - i + 3;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 3;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 2;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y - i + 3;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 3;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 2;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x - i + 1;
                    yt = y + i - 3;
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];

                    break;
            }
        }

        // UpdateTexture2D repeats the same ring offsets and levels on the pixels, comparing by red
        // value, and returns lightMapTexture.
        return UpdateTexture2D(position);
    }

    /// <summary>
    /// Darkens around a cell that has just received a front tile, the opposite of
    /// UpdateLightMapToDelete. In each ring i it lowers any lightValues entry above ColorAmount - 1
    /// - i to that level and swaps in the ring colour for any pixel whose red value is higher than
    /// that colour's red. With six colours, a ring-1 cell at level 5 drops to 4 and a ring-4 cell
    /// at level 3 drops to 1. Cells already at or below the ring level stay as they are.
    /// </summary>
    private Texture2D UpdateLightMapToSet(Vector2Int position) {
        var ColorAmount = DegradeeColors.Count;
        // If the front tilemap already has a tile at this cell, the cached texture is returned
        // with no changes and no new Apply.
        if (mainTileMap.GetTile(new Vector3Int(position.x, position.y)) != null)
            return lightMapTexture;

        for (var i = 0; i < ColorAmount - 1; i++) {
            var x = position.x;
            var y = position.y;
            if (i >= x || i >= y || i >= width - x || i >= height - y) {
                break;
            }

            int xt, yt;
            switch (i) {
                case 0:

                    // The centre's level is set to 5 directly, and its pixel is left unchanged.
                    lightValues[x, y] = 5;
                    
                    break;
                case 1:
                    // 0+1*2+0 = 4 Block Range
                    xt = x + i;
                    yt = y;
                    // Lower-only rule, the counterpart of generation's raise-only rule: a level
                    // above the ring value is cut down to it, and lower levels are kept.
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    // Pixels are compared by red channel only. A pixel is replaced when its red is
                    // above the ring colour's red, whatever its green and blue.
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));

                    break;
                case 2:
                    // 1*2+0*4+1*2+0 = 8 Block Range
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    break;
                case 3:
                    // 2*2+0*4+2*2+1*4+0 = 12 Block Range
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    break;
                case 4:
                    xt = x + i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 3;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y + i - 3;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 3;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 3;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 3;
                    yt = y - i + 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y - i + 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 3;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 3;
                    yt = y + i - 1;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y + i - 2;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 3;
                    lightValues[xt, yt] = lightValues[xt, yt] > ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r > DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    break;
            }
        }

        // A single upload after all rings, so every texture change becomes visible together.
        lightMapTexture.Apply();
        return lightMapTexture;
    }

    /// <summary>
    /// Brightens the shared light texture around position, ring by ring. A pixel is replaced with
    /// DegradeeColors[ColorAmount - 1 - i] when its red value is below that colour's red. The
    /// method reads the current pixels, not lightValues, so it works from whatever the texture
    /// already shows. Apply runs once per ring processed.
    /// </summary>
    private Texture2D UpdateTexture2D(Vector2Int position) {
        var ColorAmount = DegradeeColors.Count;
        for (var i = 0; i < ColorAmount - 1; i++) {
            var x = position.x;
            var y = position.y;
            if (i >= x || i >= y || i >= width - x || i >= height - y) {
                break;
            }

            int xt, yt;
            switch (i) {
                case 0:

                    // The centre pixel takes the top colour unless its red is already at least as
                    // high.
                    lightMapTexture.SetPixel(x, y,
                        lightMapTexture.GetPixel(x, y).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(x, y));
                    break;
                case 1:
                    // 0+1*2+0 = 4 Block Range
                    xt = x + i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));

                    break;
                case 2:
                    // 1*2+0*4+1*2+0 = 8 Block Range
                    xt = x + i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    break;
                case 3:
                    // 2*2+0*4+2*2+1*4+0 = 12 Block Range
                    xt = x + i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    lightValues[xt, yt] = lightValues[xt, yt] < ColorAmount - 1 - i
                        ? ColorAmount - 1 - i
                        : lightValues[xt, yt];
                    xt = x + i - 1;
                    yt = y + i - 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    break;
                case 4:
                    xt = x + i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i;
                    yt = y;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y + i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x;
                    yt = y - i;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 3;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y + i - 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y + i - 3;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 3;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y - i + 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y - i + 3;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 3;
                    yt = y - i + 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 2;
                    yt = y - i + 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x + i - 1;
                    yt = y - i + 3;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 3;
                    yt = y + i - 1;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 2;
                    yt = y + i - 2;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));
                    xt = x - i + 1;
                    yt = y + i - 3;
                    lightMapTexture.SetPixel(xt, yt,
                        lightMapTexture.GetPixel(xt, yt).r < DegradeeColors[ColorAmount - 1 - i].r
                            ? DegradeeColors[ColorAmount - 1 - i]
                            : lightMapTexture.GetPixel(xt, yt));

                    break;
            }

            lightMapTexture.Apply();
        }

        return lightMapTexture;
    }

    /// <summary>
    /// Assigns material IDs down each column in place. Scanning from the top row, the first three
    /// non-zero cells become 1 and every deeper non-zero cell becomes 7; air is left alone.
    /// CreateTilemap runs this before caves, when solid cells are contiguous. A surface at row 118
    /// therefore gives 1 at rows 118 to 116 and 7 from row 115 down.
    /// </summary>
    private int[,] SetStoneInTilemap(int[,] tileMapArray) {
        for (var x = 0; x < width; x++) {
            var StonesPurityVariabilty = 3;
            // Scanning top-down is what makes the counter reach the highest solid cells first.
            for (var y = height - 1; y >= 0; y--) {
                if (tileMapArray[x, y] != 0) {
                    if (StonesPurityVariabilty > 0) {
                        tileMapArray[x, y] = 1;
                        StonesPurityVariabilty -= 1;
                        continue;
                    }

                    tileMapArray[x, y] = 7;
                }
            }
        }

        return tileMapArray;
    }

    /// <summary>
    /// Returns one tree-candidate flag per column. The flags come from Unity's global random state,
    /// not the seed, so they differ between runs even with the same seed.
    /// </summary>
    private bool[] SetTree1InArray() {
        var tree1List = new bool[width];
        for (var x = 0; x < width; x++) {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 to 9 and
            // only 9 passes: about one column in ten.
            if (Random.Range(0, 10) > 8) {
                tree1List[x] = true;
            } else {
                tree1List[x] = false;
            }
        }

        return tree1List;
    }

    /// <summary>
    /// Picks the noise seed from Unity's global random state as a float between 0.111111 and
    /// 10000000. CreateTilemap stores it in seed, and LoadTilemap later uses the restored value to
    /// recompute surface heights.
    /// </summary>
    public float GenerateSeed() {
        return Random.Range(0.111111f, 10000000f);
    }


    /// <summary>
    /// Builds a whole new world. Order matters: surface heights come first, then front and back
    /// grids from the same heights, stone in both, and caves in the front only. Light sources then
    /// come from the carved front grid, followed by light levels, the texture, and finally tiles,
    /// trees and grass. width and height must already hold the grid size, and width must be at
    /// least 51 for the border lookups.
    /// </summary>
    public void CreateTilemap() {
        // Clearing both tilemaps first means no tiles from a previous world remain outside the new
        // grid.
        DeleteTilemap();
        seed = GenerateSeed();
        // These heights are reused after the grids are built, both for the border positions and as
        // the surface row tested when placing decorations.
        var fractalNoiseHeight = FractalNoise(width, seed);
        tileMapArray = SetTileMapOnArray(fractalNoiseHeight);
        // A separate call gives an independent array, so caves carved into the front grid leave
        // the back grid solid behind them.
        backgroundTileMapArray = SetTileMapOnArray(fractalNoiseHeight);
        // SetStoneInTilemap edits and returns the same array, so this assignment keeps the same
        // reference.
        tileMapArray = SetStoneInTilemap(tileMapArray);
        backgroundTileMapArray = SetStoneInTilemap(backgroundTileMapArray);
        tileMapArray = MakeCavesOnArray(tileMapArray);
        // Light comes from the carved front grid, so caves are lit, while the back grid never
        // affects light.
        var tileMapLightsArray = SetLightMapOnArray(tileMapArray);
        lightValues = GetLightValuesFrom(tileMapLightsArray);
        var lightMap = LoadATexture2DWith(lightValues);
        lightMap.Apply();
        // Tree flags are drawn after the light levels. Trees and grass placed later therefore play
        // no part in lightValues.
        var treesInTilemap = SetTree1InArray();


        // Every listed material gets the new texture, so whichever of them the renderers use shows
        // the new light map.
        foreach (var mat in lightShaderMaterials) {
            mat.SetTexture("_LightTexture", lightMap);
        }

        // Each border sits one cell above the surface of column 50 or column width - 50, at
        // 0.2962963 world units per cell. DeleteTile and SetTile divide by the same factor. A
        // surface row of 118 at column 50 gives a position of about (14.81, 35.26).
        leftWorldBorder.transform.position =
            new Vector2(50 * 0.2962963f, fractalNoiseHeight[50] * 0.2962963f + 0.2962963f);
        rightWorldBorder.transform.position =
            new Vector2((width - 50) * 0.2962963f, fractalNoiseHeight[width - 50] * 0.2962963f + 0.2962963f);

        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                // Front values here are only 0, 1 or 7. Caves only zero front cells, so whenever
                // the front cell is non-zero the back cell holds the same ID, and the block lookup
                // for the back is valid too.
                if (tileMapArray[x, y] >= materialTilesArray.Length) {
                    mainTileMap.SetTile(new Vector3Int(x, y),
                        blocksTilesArray[tileMapArray[x, y] - materialTilesArray.Length]);
                    backTileMap.SetTile(new Vector3Int(x, y),
                        blocksTilesArray[backgroundTileMapArray[x, y] - materialTilesArray.Length]);
                }else {
                    // This branch covers front IDs below the material count, including empty
                    // cells, which use materialTilesArray[0]. The back cell is decoded on its own
                    // because it may be solid where the front was carved away.
                    mainTileMap.SetTile(new Vector3Int(x, y), materialTilesArray[tileMapArray[x, y]]);
                    backTileMap.SetTile(new Vector3Int(x, y), backgroundTileMapArray[x, y] >= materialTilesArray.Length
                        ? blocksTilesArray[backgroundTileMapArray[x, y] - materialTilesArray.Length]
                        : materialTilesArray[backgroundTileMapArray[x, y]]);
                }
            }

            // Decoration applies only to columns 4 to width - 3 and runs after the column's tiles
            // are set, so it replaces the tile one row above the surface. Both neighbours at this
            // column's surface row must be non-zero. The x > 2 and x < width - 1 tests come first
            // so that x ± 1 stays in range for columns 3 and width - 2.
            if (x > 2 && x < width - 1 &&
                tileMapArray[x + 1, fractalNoiseHeight[x]] != 0 &&
                tileMapArray[x - 1, fractalNoiseHeight[x]] != 0 && x > 3 && x < width - 2) {
                // If the cells two columns away are also solid, a flagged column gets a tree and
                // an unflagged one gets nothing. If either of them is air, grass is placed
                // instead, regardless of the tree flag.
                if (tileMapArray[x + 2, fractalNoiseHeight[x]] != 0 &&
                    tileMapArray[x - 2, fractalNoiseHeight[x]] != 0) {
                    if (treesInTilemap[x]) {
                        var i = Random.Range(0, treeTile.Length - 1);
                        mainTileMap.SetTile(new Vector3Int(x, fractalNoiseHeight[x] + 1),
                            treeTile[i]);
                        // The tree's ID is written into the front grid so that saving and
                        // LoadTilemap restore it. Being non-zero, it can count as solid ground in
                        // the neighbour tests of later columns whose surface is one row higher.
                        tileMapArray[x, fractalNoiseHeight[x] + 1] = i + materialTilesArray.Length +
                                                                     blocksTilesArray.Length + grassTile.Length;
                    }
                } else {
                    var i = Random.Range(0, grassTile.Length - 1);
                    mainTileMap.SetTile(new Vector3Int(x, fractalNoiseHeight[x] + 1), grassTile[i]);
                    // Grass IDs start right after the material and block ranges, below every tree
                    // ID.
                    tileMapArray[x, fractalNoiseHeight[x] + 1] =
                        i + materialTilesArray.Length + blocksTilesArray.Length;
                }
            }
        }
    }

    /// <summary>
    /// Restores a saved world. Grids, light levels, size, player position and seed come from the
    /// saved data. height is assigned before FractalNoise because it adds height to every surface
    /// row.
    /// </summary>
    public void LoadTilemap() {
        DeleteTilemap();
        var data = SaveSystem.LoadMap();
        tileMapArray = data.TileMapArray;
        LightValues = data.LightValues;
        height = data.Height;
        width = data.Width;
        // The two-argument Vector3 constructor sets z to 0.
        player.transform.position = new Vector3(data.PlayerPosX, data.PlayerPosY);
        backgroundTileMapArray = data.BackgroundTileMapArray;
        seed = data.seed;
        // Used only for the border positions below. This recomputation also reads the current
        // generation fields, so the borders sit on the saved terrain only while those settings
        // match the ones used to create it.
        var fractalNoiseHeight = FractalNoise(width, seed);

        // The texture is built from the loaded levels, not recomputed from the grid.
        var lightMap = LoadATexture2DWith(lightValues);
        lightMap.Apply();


        foreach (var mat in lightShaderMaterials) {
            mat.SetTexture("_LightTexture", lightMap);
        }

        leftWorldBorder.transform.position =
            new Vector2(50 * 0.2962963f, fractalNoiseHeight[50] * 0.2962963f + 0.2962963f);
        rightWorldBorder.transform.position =
            new Vector2((width - 50) * 0.2962963f, fractalNoiseHeight[width - 50] * 0.2962963f + 0.2962963f);

        for (var x = 0; x < width; x++)
        for (var y = 0; y < height; y++) {
            // Decodes each stored ID by range, highest range first: tree, grass, block, then
            // material. With 3 material, 8 block and 2 grass tiles, ID 14 is tree 1, ID 12 is
            // grass 1 and ID 7 is block 4.
            if (tileMapArray[x, y] >= materialTilesArray.Length + blocksTilesArray.Length +
                grassTile.Length) {
                mainTileMap.SetTile(new Vector3Int(x, y),
                    treeTile[
                        tileMapArray[x, y] -
                        (materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length)]);
            } else if (tileMapArray[x, y] >= materialTilesArray.Length + blocksTilesArray.Length) {
                mainTileMap.SetTile(new Vector3Int(x, y),
                    grassTile[tileMapArray[x, y] - (materialTilesArray.Length + blocksTilesArray.Length)]);
            } else if (tileMapArray[x, y] >= materialTilesArray.Length) {
                mainTileMap.SetTile(new Vector3Int(x, y),
                    blocksTilesArray[tileMapArray[x, y] - materialTilesArray.Length]);
            } else {
                mainTileMap.SetTile(new Vector3Int(x, y), materialTilesArray[tileMapArray[x, y]]);
            }


            // The back grid is decoded with the same ranges into the back tilemap.
            if (backgroundTileMapArray[x, y] >= materialTilesArray.Length + blocksTilesArray.Length +
                grassTile.Length) {
                backTileMap.SetTile(new Vector3Int(x, y),
                    treeTile[
                        backgroundTileMapArray[x, y] -
                        (materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length)]);
            } else if (backgroundTileMapArray[x, y] >= materialTilesArray.Length + blocksTilesArray.Length) {
                backTileMap.SetTile(new Vector3Int(x, y),
                    grassTile[backgroundTileMapArray[x, y] - (materialTilesArray.Length + blocksTilesArray.Length)]);
            } else if (backgroundTileMapArray[x, y] >= materialTilesArray.Length) {
                backTileMap.SetTile(new Vector3Int(x, y),
                    blocksTilesArray[backgroundTileMapArray[x, y] - materialTilesArray.Length]);
            } else {
                backTileMap.SetTile(new Vector3Int(x, y), materialTilesArray[backgroundTileMapArray[x, y]]);
            }
        }
    }

    /// <summary>
    /// Copies the player's position into PlayerPos, dropping z, before handing this component to
    /// SaveSystem.SaveMap, so the saved position is current.
    /// </summary>
    public void SaveMap() {
        PlayerPos = player.transform.position;
        SaveSystem.SaveMap(this);
    }

    /// <summary>
    /// Removes the tile under a world position from one layer. The position is divided by the cell
    /// size 0.2962963 and floored, so (3.0, 1.5) maps to cell (10, 5). A front removal empties the
    /// cell, clears the tile, spreads light from it and gives the updated texture to every light
    /// material. A back removal only clears the cell and tile, leaving light unchanged.
    /// </summary>
    public void DeleteTile(Vector2 mousePos, bool front) {
        var position =
            Vector2Int.FloorToInt(mousePos / 0.2962963f);
        if (front) {
            tileMapArray[position.x, position.y] = 0;
            mainTileMap.SetTile(new Vector3Int(position.x, position.y), null);
            // The returned texture is lightMapTexture, edited in place, so the materials receive
            // the same texture object with its new pixels.
            var texLightMap = UpdateLightMapToDelete(position);
            texLightMap.Apply();
            foreach (var mat in lightShaderMaterials) {
                mat.SetTexture("_LightTexture", texLightMap);
            }
        } else {
            backgroundTileMapArray[position.x, position.y] = 0;
            backTileMap.SetTile(new Vector3Int(position.x, position.y), null);
        }
    }

    /// <summary>
    /// Places tile ID at the cell under a world position on one layer. It uses the same floor
    /// conversion as DeleteTile and decodes the ID by the same ranges as LoadTilemap. The ID is
    /// stored in the grid so that a later save keeps it. Unlike DeleteTile, this leaves lightValues
    /// and the texture unchanged.
    /// </summary>
    public void SetTile(int tile, Vector2 mousePos, bool front) {
        var position =
            Vector2Int.FloorToInt(mousePos / 0.2962963f);
        if (front) {
            tileMapArray[position.x, position.y] = tile;

            if (tile >= materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length) {
                mainTileMap.SetTile(new Vector3Int(position.x, position.y),
                    treeTile[tile - (materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length)]);
            } else if (tile >= materialTilesArray.Length + blocksTilesArray.Length) {
                mainTileMap.SetTile(new Vector3Int(position.x, position.y),
                    grassTile[tile - (materialTilesArray.Length + blocksTilesArray.Length)]);
            } else if (tile >= materialTilesArray.Length) {
                mainTileMap.SetTile(new Vector3Int(position.x, position.y),
                    blocksTilesArray[tile - materialTilesArray.Length]);
            } else {
                mainTileMap.SetTile(new Vector3Int(position.x, position.y), materialTilesArray[tile]);
            }
        } else {
            backgroundTileMapArray[position.x, position.y] = tile;

            if (tile >= materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length) {
                backTileMap.SetTile(new Vector3Int(position.x, position.y),
                    treeTile[tile - (materialTilesArray.Length + blocksTilesArray.Length + grassTile.Length)]);
            } else if (tile >= materialTilesArray.Length + blocksTilesArray.Length) {
                backTileMap.SetTile(new Vector3Int(position.x, position.y),
                    grassTile[tile - (materialTilesArray.Length + blocksTilesArray.Length)]);
            } else if (tile >= materialTilesArray.Length) {
                backTileMap.SetTile(new Vector3Int(position.x, position.y),
                    blocksTilesArray[tile - materialTilesArray.Length]);
            } else {
                backTileMap.SetTile(new Vector3Int(position.x, position.y), materialTilesArray[tile]);
            }
        }
    }

    /// <summary>
    /// Switches both tilemap renderers to the first light material.
    /// </summary>
    public void DynamicTexture() {
        mainTileMap.GetComponent<TilemapRenderer>().material = lightShaderMaterials[0];
        backTileMap.GetComponent<TilemapRenderer>().material = lightShaderMaterials[0];
    }

    /// <summary>
    /// Switches both renderers to the second light material, so the list must hold at least two
    /// entries.
    /// </summary>
    public void StaticTexture() {
        mainTileMap.GetComponent<TilemapRenderer>().material = lightShaderMaterials[1];
        backTileMap.GetComponent<TilemapRenderer>().material = lightShaderMaterials[1];
    }

    /// <summary>
    /// Removes every tile from both layers without touching the grids or light data. CreateTilemap
    /// and LoadTilemap call it before repainting.
    /// </summary>
    public void DeleteTilemap() {
        mainTileMap.ClearAllTiles();
        backTileMap.ClearAllTiles();
    }
}
