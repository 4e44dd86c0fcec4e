/*
 * Drives the game from the console. Main registers the scene builders, asks for scene 0 and runs
 * one frame so that the load happens, then passes each input line to Execute. Execute turns a
 * command into one of four things: Input state that the next Engine.RunFrame reads, a run of
 * frames, a reflective call through Click, or View's text dump. View lists the active objects with
 * their component state. When the world and main camera exist, DrawCells prints the visible cells,
 * with a formula that maps a column and row to mouse pixels.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The host example: plays the engine's part. It loads scene 0, then runs one typed command a line until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        // Scenes must be registered before the first frame, because loading looks up the builder
        // for the pending index.
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
        // LoadSceneAsync only records the request, and the scene is built when this frame starts.
        Engine.RunFrame();
        Console.WriteLine("scene 0 loaded; commands: frames N, key NAME down|up, mouse X Y, button 0|1 down|up, scroll DY, click OBJECT METHOD [INT], view");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Execute(line);
        Console.WriteLine(quit ? "the game quit" : "end of input");
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Lines starting with # are comments, so a command script can be piped in.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        // A missing word throws IndexOutOfRangeException, a bad number FormatException and an
        // unknown key name ArgumentException; only these become a message, and any other exception
        // leaves Execute.
        try
        {
            switch (words[0])
            {
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0; i--)
                        Engine.RunFrame();
                    break;
                case "key":
                    // Key names ignore case, and any last word but down releases the key; a key
                    // already held is not pressed again.
                    Input.SetKey(Enum.Parse<KeyCode>(words[1], true), words[2] == "down");
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                    break;
                case "button":
                    Input.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                    break;
                case "scroll":
                    Input.mouseScrollDelta = new Vector2(0f, Number(words[1]));
                    break;
                case "click":
                    // An optional fourth word is passed as a single int argument, and later words
                    // are ignored.
                    Click(words[1], words[2], words.Length > 3 ? new object[] { int.Parse(words[3]) } : new object[0]);
                    break;
                case "view":
                    Console.Write(View());
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is ArgumentException)
        {
            Console.WriteLine("could not read \"" + line + "\": " + exception.Message);
        }
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Calls a public method of a component on the named object, as a UI button's OnClick does.</summary>
    private static void Click(string objectName, string methodName, object[] arguments)
    {
        // Find skips inactive objects, so a button on a hidden panel cannot be clicked.
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("no active object named " + objectName);
            return;
        }
        // The first component, in the order added, with a public method of that name and parameter
        // count is called; the Transform is always first.
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (method == null || method.GetParameters().Length != arguments.Length)
                continue;
            // Whatever the call throws is logged like a script exception, and the search still
            // ends at this first match.
            try
            {
                method.Invoke(method.IsStatic ? null : component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            return;
        }
        Console.WriteLine(objectName + " has no public method " + methodName + " taking " + arguments.Length + " argument(s)");
    }

    /// <summary>The text screen: the scene, its active objects and, in the game, the cells that the main camera sees.</summary>
    public static string View()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject gameObject in Engine.Objects)
            if (gameObject.activeInHierarchy)
                screen.AppendLine("  " + gameObject.name + " " + gameObject.transform.position + Describe(gameObject));
        // Cells are drawn only while an active World with ProceduralTiles and a camera tagged
        // MainCamera exist.
        ProceduralTiles world = GameObject.Find("World")?.GetComponent<ProceduralTiles>();
        if (world != null && Camera.main != null)
            DrawCells(screen, world, Camera.main);
        return screen.ToString();
    }

    private static string Describe(GameObject gameObject)
    {
        StringBuilder parts = new StringBuilder();
        if (gameObject.transform.eulerAngles.z != 0f)
            parts.Append(" rotation " + gameObject.transform.eulerAngles.z.ToString("0.00", CultureInfo.InvariantCulture));
        if (gameObject.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
            parts.Append(" text \"" + text.text + "\"");
        if (gameObject.GetComponent<Image>() is Image image)
            parts.Append(" sprite " + image.sprite?.name);
        if (gameObject.GetComponent<Button>() is Button button)
            parts.Append(button.enabled ? " enabled" : " disabled");
        if (gameObject.GetComponent<Animator>() is Animator animator)
            parts.Append(" state " + animator.currentStateName + " speed " + animator.speed);
        if (gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D body)
            parts.Append(" velocity " + body.velocity);
        if (gameObject.GetComponent<TilemapRenderer>() is TilemapRenderer renderer)
            parts.Append(" material " + renderer.material?.name);
        if (gameObject.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            parts.Append(" flipX " + sprite.flipX);
        return parts.ToString();
    }

    private static void DrawCells(StringBuilder screen, ProceduralTiles world, Camera camera)
    {
        Vector3 low = camera.ScreenToWorldPoint(new Vector3(0f, 0f)), high = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight));
        Vector3Int first = world.mainTileMap.WorldToCell(low), last = world.mainTileMap.WorldToCell(high);
        Texture2D light = world.lightShaderMaterials[0].GetTexture("_LightTexture");
        Vector3Int player = world.mainTileMap.WorldToCell(GameObject.Find("Player").transform.position);
        // The screen's height shows 2 * orthographicSize world units. With 360 pixels, size 5 and
        // a CellSize of 1, a cell is 36 pixels.
        float pixelsPerCell = Scenes.CellSize * camera.pixelHeight / (2f * camera.orthographicSize);
        // This is pixel x of the first column's centre: CellToWorld gives the cell's corner, and
        // half a cell more reaches its centre. With low.x -10.3, first cell -11, CellSize 1 and 36
        // pixels a cell, left is (-10.5 + 10.3) * 36 = -7.2.
        float left = (world.mainTileMap.CellToWorld(first).x + Scenes.CellSize / 2f - low.x) * pixelsPerCell / Scenes.CellSize;
        // This is pixel y, from the screen's bottom, of the top row's centre; rows count downward
        // from it, hence the minus in the printed formula.
        float top = (world.mainTileMap.CellToWorld(last).y + Scenes.CellSize / 2f - low.y) * pixelsPerCell / Scenes.CellSize;
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture,
            "cells {0}..{1} x {2}..{3} (top row first; tiles, then light 0-5); mouse X = {4:0.0} + {5:0.00} * column, Y = {6:0.0} - {5:0.00} * row",
            first.x, last.x, last.y, first.y, left, pixelsPerCell, top));
        for (int y = last.y; y >= first.y; y--)
        {
            StringBuilder tiles = new StringBuilder(), lights = new StringBuilder();
            for (int x = first.x; x <= last.x; x++)
            {
                Vector3Int cell = new Vector3Int(x, y);
                TileBase front = world.mainTileMap.GetTile(cell), back = world.backTileMap.GetTile(cell);
                // The player marks its cell. Otherwise the cell shows the front tile's first
                // letter as named, a back tile's first letter in lower case, or a dot when both
                // are empty.
                tiles.Append(x == player.x && y == player.y ? '@' : front != null ? front.name[0] : back != null ? char.ToLower(back.name[0]) : '.');
                // The light texture is read at the cell's own coordinates, so only cells inside
                // its size show a digit. A colour missing from DegradeeColors gives IndexOf -1,
                // printed as '/'.
                lights.Append(light != null && x >= 0 && y >= 0 && x < light.width && y < light.height
                    ? (char)('0' + world.DegradeeColors.IndexOf(light.GetPixel(x, y))) : ' ');
            }
            screen.AppendLine(tiles + "  " + lights);
        }
    }
}
