// The host's part: builds the game's one scene with the real classes on the Unity stand-in, setting
// their serialized fields as the scene would. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class MainScene
{
    public const string Name = "Main";
    // Board cells x -6..5 and y -4..3; cell (x, y) covers world x..x+1, y..y+1.
    public const int Left = -6, Right = 5, Bottom = -4, Top = 3;
    public static readonly Vector3Int[] Entrances = { new(-6, 1), new(-6, -2), new(-3, -4), new(2, -4) };
    public static readonly Vector3Int[] StoreCells = { new(-4, 3), new(1, 3), new(5, 0), new(5, -3) };

    // The last build's truck prefab, road tiles (open edges: WE, SN, NE, ES, SW, WN, cross) and score labels.
    public static GameObject TruckPrefab;
    public static List<Tile> Roads;
    public static TextMeshProUGUI CrashesLabel, CorrectLabel;

    public static void Register() => SceneManager.Register(Name, Build);

    private static void Build()
    {
        Sprite blank = new Sprite { name = "blank" };
        GameObject camera = Make("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        Make("Global Control").AddComponent<GlobalControl>();
        GameObject jukebox = Make("Jukebox");
        jukebox.tag = "Jukebox";
        jukebox.AddComponent<AudioSource>();
        jukebox.AddComponent<AudioManager>();

        GameObject canvas = Make("Canvas");
        Image title = Make("Title", canvas).AddComponent<Image>();
        Image startButton = Make("Start Button", canvas).AddComponent<Image>();
        Image creditsButton = Make("Credits Button", canvas).AddComponent<Image>();
        GameObject credits = Make("Credits", canvas);
        credits.AddComponent<TextMeshProUGUI>().text = "Credits";
        credits.SetActive(false);
        Add<CreditsScreenAnimator>(canvas, "mainMenuObjects", new List<GameObject> { title.gameObject, startButton.gameObject, creditsButton.gameObject }, "creditsMenuObjects", new List<GameObject> { credits });
        CrashesLabel = Make("Crashes", canvas).AddComponent<TextMeshProUGUI>();
        CorrectLabel = Make("Correct", canvas).AddComponent<TextMeshProUGUI>();

        // GridBehaviour takes 5 off the grid's cell, so the ground tilemap sits 5 cells from the grid.
        GameObject gridObject = Make("Grid", null, new Vector3(-5, -5));
        Grid grid = gridObject.AddComponent<Grid>();
        Tilemap ground = Make("Ground", gridObject, new Vector3(5, 5)).AddComponent<Tilemap>();
        Roads = new[] { "WE", "SN", "NE", "ES", "SW", "WN", "NESW" }.Select(open => new Tile { gameObject = Road(open) }).ToList();
        Tile grass = new Tile(), lockedGrass = new Tile { flags = TileFlags.LockColor };
        for (int x = Left; x <= Right; x++)
        {
            for (int y = Bottom; y <= Top; y++)
            {
                ground.SetTile(new Vector3Int(x, y), StoreCells.Contains(new Vector3Int(x, y)) ? lockedGrass : grass);
            }
        }
        foreach (Vector3Int entrance in Entrances)
        {
            ground.SetTile(entrance, new Tile { gameObject = Roads[entrance.x == Left ? 0 : 1].gameObject, flags = TileFlags.LockColor });
        }
        Add<GridBehaviour>(gridObject, "grid", grid, "groundTilemap", ground, "clickSound", new AudioClip { name = "click" }, "straight1", Roads[0], "straight2", Roads[1],
            "curve1", Roads[2], "curve2", Roads[3], "curve3", Roads[4], "curve4", Roads[5], "cross", Roads[6]);

        // No-entry zones ring the board but for the cells in front of the entrances.
        for (int x = Left - 1; x <= Right + 1; x++)
        {
            for (int y = Bottom - 1; y <= Top + 1; y++)
            {
                if ((x < Left || x > Right || y < Bottom || y > Top) && !Entrances.Any(e => Math.Abs(e.x - x) + Math.Abs(e.y - y) == 1))
                {
                    GameObject zone = Make("No Entry", null, new Vector3(x + .5f, y + .5f));
                    Add<BoxCollider2D>(zone, "isTrigger", true);
                    zone.AddComponent<NoEntryBehaviour>();
                }
            }
        }

        string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ShippingData.tsv"));
        List<GameObject> stores = table.Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(row => row.Split('\t')[1]).Distinct().Select(storeName =>
        {
            GameObject store = Prefab(storeName);
            Add<BoxCollider2D>(store, "isTrigger", true);
            Add<StoreBehaviour>(store, "storeName", storeName);
            return store;
        }).ToList();
        List<Transform> storePoints = StoreCells.Select(c => Make("Store Point", null, new Vector3(c.x + .5f, c.y + .5f)).transform).ToList();
        List<Transform> spawnPoints = Entrances.Select(c => Make("Spawn Point", null, c.x == Left ? new Vector3(c.x, c.y + .5f) : new Vector3(c.x + .5f, c.y)).transform).ToList();

        GameObject noun = Prefab("Noun");
        Add<NounBehaviour>(noun, "panel", noun.AddComponent<Image>(), "noun", Make("Text", noun).AddComponent<TextMeshProUGUI>(), "initialDelay", 1f, "animationTime", 1f, "animationDistance", 1f,
            "successParticles", Make("Success", noun).AddComponent<ParticleSystem>(), "failureParticles", Make("Failure", noun).AddComponent<ParticleSystem>());
        TruckPrefab = Prefab("Truck");
        TruckPrefab.tag = "Truck";
        Add<BoxCollider2D>(TruckPrefab, "size", new Vector2(.5f, .5f));
        TruckPrefab.AddComponent<Image>();
        GameObject label = Make("Shipping Label", TruckPrefab, new Vector3(0, .6f));
        Add<ShippingLabelController>(label, "grownScale", new Vector3(2, 2, 1), "growSpeed", 8f);
        Add<DeliveryTruckController>(TruckPrefab, "shippingLabelObject", label, "labelAdjectives", Enumerable.Range(0, 3).Select(i => Make("Adjective", label).AddComponent<TextMeshProUGUI>()).ToList(),
            "nounPrefab", noun, "crashSound", new AudioClip { name = "crash" });
        Add<VehicleMovementController>(TruckPrefab, "speed", 2f);

        GameObject manager = Make("Game Manager");
        GameObject truckSpawner = Make("Truck Spawner");
        Add<ShippingDataParser>(truckSpawner, "shippingTSV", new TextAsset(table));
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.maxLives = 3;
        Set(gameManager, "storeSpawner", Add<StoreSpawner>(manager, "storePrefabs", stores, "storePoints", storePoints),
            "startScreenAnimator", Add<StartScreenAnimator>(manager, "startScreenGraphics", new List<Graphic> { title, startButton, creditsButton }, "fadeTime", 1f),
            "scoreManager", Add<ScoreManager>(manager, "crashesLabel", CrashesLabel, "correctLabel", CorrectLabel, "gameManager", gameManager),
            "truckSpawner", Add<DeliveryTruckSpawner>(truckSpawner, "truckPrefab", TruckPrefab, "spawnPoints", spawnPoints, "initialDelay", 2, "maxDifficulty", 20));

        GameObject piece = Prefab("Draggable Road");
        Add<DraggableRoadTileBehaviour>(piece, "tiles", Roads, "tileSprites", Roads.Select(r => blank).ToList(), "attachedImage", piece.AddComponent<Image>());
        Add<DraggableRoadSpawner>(canvas, "draggableRoadPrefab", piece, "roadTileHolder", Make("Road Tray", canvas, new Vector3(1180, 360)));

        GameObject cloud = Prefab("Cloud");
        cloud.AddComponent<SpriteRenderer>();
        Add<CloudBehaviour>(cloud, "animationTime", 40f, "bounceTime", 3f);
        Add<CloudSpawner>(Make("Cloud Spawner"), "cloudPrefab", cloud, "cloudSprites", new List<Sprite> { blank }, "delay", 10f);
    }

    /// <summary>A road prefab: a trigger over the cell, edge nodes (N, E, S, W) and a centre node.</summary>
    private static GameObject Road(string open)
    {
        GameObject road = Prefab("Road " + open);
        Add<BoxCollider2D>(road, "isTrigger", true);
        var edges = new Dictionary<char, Vector3> { ['N'] = new(0, .5f), ['E'] = new(.5f, 0), ['S'] = new(0, -.5f), ['W'] = new(-.5f, 0) };
        List<Transform> nodes = edges.Keys.Select(e =>
        {
            GameObject node = Make(e + " Node", road, edges[e]);
            node.tag = open.Contains(e) ? "Outer Node" : "No Node";
            return node.transform;
        }).ToList();
        Make("Centre Node", road).tag = "Center Node";
        if (open.Length == 4)
        {
            Add<CrossRoadTileBehaviour>(road, "edgeNodes", nodes);
        }
        else
        {
            road.AddComponent<RoadTileBehaviour>();
        }
        return road;
    }

    private static GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = position;
        return made;
    }

    private static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

    private static T Add<T>(GameObject target, params object[] fields) where T : Component, new() => Set(target.AddComponent<T>(), fields);

    private static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
