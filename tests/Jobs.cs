/*
 * Plays the scene built in Play's constructor and checks, one test per job, how the game's scripts
 * behave over simulated frames: starting, credits, shipping data, truck spawning and driving, the
 * road tray, tile placement, deliveries, crashes and lives, the shipping label, the noun pop-up,
 * reload and clouds. Time moves only through Run, at 60 frames a second, or single Engine.Step
 * calls, so every wait below is a frame count. Private state is read by reflection through Field,
 * and trucks placed by Truck always carry the noun Bread with three adjectives.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, with the rules it rests on.</summary>
public class Jobs : Play
{
    [Fact]
    public void StartFadesTheStartScreenPlacesStoresAndResetsTheLabels()
    {
        // The label reads the count from GlobalControl before any game starts; StartGame must then
        // reset it to 0.
        GlobalControl.Instance.crashes = 2;
        Run(0.1f);
        Assert.Equal("Crashes: 2", MainScene.CrashesLabel.text);

        Find<GameManager>().StartGame();
        // 1.1 seconds is 66 frames, long enough for the start screen graphics to reach alpha 0.
        Run(1.1f);
        StoreBehaviour[] stores = All<StoreBehaviour>();
        // Each store stands at the centre of its cell, e.g. a cell (2, -1) gives (2.5, -0.5), in
        // the order of MainScene.StoreCells.
        Assert.Equal(MainScene.StoreCells.Select(c => new Vector2(c.x + .5f, c.y + .5f)), stores.Select(s => (Vector2)s.transform.position));
        Assert.Equal(4, stores.Select(s => s.StoreName).Distinct().Count());
        // The four store names must be exactly the distinct targets of the shipping rows chosen
        // for this game.
        Assert.Equal(stores.Select(s => s.StoreName).OrderBy(n => n), Find<ShippingDataParser>().AllShippingData.Select(d => d.target).Distinct().OrderBy(n => n));
        Assert.All(Field<List<Graphic>>(Find<StartScreenAnimator>(), "startScreenGraphics"), g => Assert.Equal(0f, g.canvasRenderer.GetAlpha()));
        Assert.Equal("Crashes: 0", MainScene.CrashesLabel.text);
        Assert.Equal("Correct: 0", MainScene.CorrectLabel.text);

        // A second StartGame while playing must keep the same store objects rather than place new
        // ones.
        Find<GameManager>().StartGame();
        Run(0.1f);
        Assert.Equal(stores, All<StoreBehaviour>());
    }

    [Fact]
    public void CreditsShowOneScreenAtATime()
    {
        CreditsScreenAnimator credits = Find<CreditsScreenAnimator>();
        // One list holds the menu objects and the other the credits objects; each call must flip
        // both lists to opposite states.
        List<GameObject> menu = Field<List<GameObject>>(credits, "mainMenuObjects"), shown = Field<List<GameObject>>(credits, "creditsMenuObjects");

        credits.GoToCredits();
        Assert.All(menu, m => Assert.False(m.activeSelf));
        Assert.All(shown, c => Assert.True(c.activeSelf));

        credits.GoToMenu();
        Assert.All(menu, m => Assert.True(m.activeSelf));
        Assert.All(shown, c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void ShippingDataKeepsTheChosenStoresRows()
    {
        ShippingDataParser parser = Find<ShippingDataParser>();
        List<string> chosen = new List<string> { "Bakery", "Bookshop" };
        List<ShippingDataParser.ShippingData> rows = parser.CreateShippingData(chosen);

        // Two chosen stores give 12 rows; every row must belong to one of them.
        Assert.Equal(12, rows.Count);
        Assert.All(rows, r => Assert.Contains(r.target, new[] { "Bakery", "Bookshop" }));
        // Adjectives keep the order in which the table lists them.
        Assert.Equal(new[] { "crusty", "sliced", "baked", "fresh", "brown" }, rows.Single(r => r.noun == "Bread").adjectives);

        // A table saved with a newline at its end reads the same.
        typeof(ShippingDataParser).GetField("shippingTSV", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(parser, new TextAsset(Field<TextAsset>(parser, "shippingTSV").text + "\n"));
        // The private TextAsset is swapped by reflection; a trailing newline must add no empty
        // row.
        Assert.Equal(12, parser.CreateShippingData(chosen).Count);
    }

    [Fact]
    public void TrucksBringAChosenStoresNounAndComeAgainWhenTheRoadIsEmpty()
    {
        Find<GameManager>().StartGame();
        List<ShippingDataParser.ShippingData> rows = Find<ShippingDataParser>().AllShippingData.ToList();
        // 114 frames pass without a truck, so stepping one frame at a time then finds the exact
        // frame of the first spawn.
        Run(1.9f);
        Assert.Empty(All<DeliveryTruckController>());
        while (All<DeliveryTruckController>().Length == 0)
        {
            Engine.Step();
        }

        DeliveryTruckController first = All<DeliveryTruckController>().Single();
        ShippingDataParser.ShippingData row = rows.Single(r => r.noun == first.noun);
        // Trucks appear at a spawn point lifted to z 2.
        Assert.Contains(first.transform.position, Field<List<Transform>>(Find<DeliveryTruckSpawner>(), "spawnPoints").Select(p => new Vector3(p.position.x, p.position.y, 2)));
        Assert.Equal(row.target, first.targetStorefront);
        Assert.Equal(3, first.adjectives.Distinct().Count());
        // The three distinct adjectives come from the first three of the row's list, and the
        // truck's labels show them in the same order.
        Assert.All(first.adjectives, a => Assert.Contains(a, row.adjectives.Take(3)));
        Assert.Equal(first.adjectives, Field<List<TextMeshProUGUI>>(first, "labelAdjectives").Select(l => l.text));

        Object.Destroy(first.gameObject);
        // With the road empty after the destroy, a new truck must appear within 66 frames and
        // carry a different noun.
        Run(1.1f);
        DeliveryTruckController second = All<DeliveryTruckController>().Single();
        Assert.NotEqual(first.noun, second.noun);

        // Restarting through the spawner hides the label at once and clears the truck within 51
        // frames without a crash or a noun pop-up.
        Find<DeliveryTruckSpawner>().StartGame();
        Assert.False(second.shippingLabelObject.activeSelf);
        Run(0.85f);
        Assert.False(Alive(second.gameObject));
        Assert.Equal(0, Find<ScoreManager>().crashes);
        Assert.Empty(All<NounBehaviour>());
    }

    [Fact]
    public void TheRoadTrayHoldsFivePiecesAndDealsAllSevenKindsBeforeARepeat()
    {
        Run(0.2f);
        List<Tile> dealt = All<DraggableRoadTileBehaviour>().Select(p => p.AssignedTile).ToList();
        // The tray deals five pieces at start.
        Assert.Equal(5, dealt.Count);

        All<DraggableRoadTileBehaviour>().Take(2).ToList().ForEach(p => Object.Destroy(p.gameObject));
        Run(0.2f);
        // Two pieces are destroyed and the tray refills; Skip(3) takes the refilled pieces to be
        // the last two found, so seven pieces have been dealt in all.
        dealt.AddRange(All<DraggableRoadTileBehaviour>().Skip(3).Select(p => p.AssignedTile));
        Assert.Equal(5, All<DraggableRoadTileBehaviour>().Length);
        // Seven dealt pieces of seven distinct kinds show that no kind repeats before all have
        // been dealt.
        Assert.Equal(7, dealt.Distinct().Count());
    }

    [Fact]
    public void ADraggedPieceBuildsOnAFreeCellOnlyDuringAGame()
    {
        Run(0.2f);
        Tilemap ground = Find<Tilemap>();
        Vector3Int cell = new Vector3Int(0, 0);
        DraggableRoadTileBehaviour piece = All<DraggableRoadTileBehaviour>()[0];
        // World (0.5, 0.5) maps to pixel (676, 396), over cell (0, 0).
        Mouse(.5f, .5f);
        piece.OnPointerDown(new PointerEventData());
        Run(0.1f);
        // Before StartGame, dragging over a cell must leave its colour white.
        Assert.Equal(Color.white, ground.GetColor(cell));

        Find<GameManager>().StartGame();
        piece.OnPointerDown(new PointerEventData());
        Run(0.1f);
        // During a game the hovered free cell turns green as a preview.
        Assert.Equal(Color.green, ground.GetColor(cell));
        piece.OnPointerUp(new PointerEventData());
        Run(0.1f);
        Assert.Same(piece.AssignedTile, ground.GetTile<Tile>(cell));
        // Releasing places the piece's tile, spawns a road at the cell centre, plays the click
        // sound and removes the piece from the tray.
        Assert.Contains(new Vector2(.5f, .5f), All<RoadTileBehaviour>().Select(r => (Vector2)r.transform.position));
        Assert.Contains("Sound: click", Log.ToString());
        Assert.DoesNotContain(piece, All<DraggableRoadTileBehaviour>());

        DraggableRoadTileBehaviour other = All<DraggableRoadTileBehaviour>()[0];
        Vector3Int store = MainScene.StoreCells[0];
        Tile before = ground.GetTile<Tile>(store);
        // A store cell is occupied, so dropping there must keep its tile and snap the piece back
        // to its tray slot at local (0, 0).
        Mouse(store.x + .5f, store.y + .5f);
        other.OnPointerDown(new PointerEventData());
        Run(0.1f);
        other.OnPointerUp(new PointerEventData());
        Run(0.1f);
        Assert.Same(before, ground.GetTile<Tile>(store));
        Assert.Equal(new Vector3(0, 0), other.transform.localPosition);
    }

    [Fact]
    public void TrucksDriveThroughRoadsAndCrashOnClosedEdgesZonesAndEachOther()
    {
        Tilemap ground = Find<Tilemap>();
        // The road kinds are picked by index into MainScene.Roads; their shapes come from the
        // scene, not from this test.
        ground.SetTile(new Vector3Int(0, 2), MainScene.Roads[0]);
        ground.SetTile(new Vector3Int(0, 0), MainScene.Roads[2]);
        ground.SetTile(new Vector3Int(-3, -1), MainScene.Roads[6]);
        ground.SetTile(new Vector3Int(3, -3), MainScene.Roads[0]);
        ground.SetTile(new Vector3Int(3, 1), MainScene.Roads[3]);
        Run(0.1f);
        DeliveryTruckController straight = Truck(-.2f, 2.5f), curve = Truck(.5f, 1.2f), cross = Truck(-2.5f, -1.2f), bend = Truck(3.5f, .8f);
        DeliveryTruckController closed = Truck(3.5f, -1.8f), zone = Truck(-6.75f, 3.5f), crashing = Truck(-4f, -3f), crashed = Truck(-3.7f, -3f);
        // One second is 60 frames of driving.
        Run(1);

        Assert.Equal(2.5f, straight.transform.position.y, 3);
        Assert.True(straight.transform.position.x > 1);
        // The truck starting at y 1.2 ends on the row y 0.5 past x 1, so the road at (0, 0) has
        // turned it onto a horizontal course.
        Assert.Equal(.5f, curve.transform.position.y, 3);
        Assert.True(curve.transform.position.x > 1);
        // The bend's first edge node, N, is closed and the furthest from the truck entering from S.
        Assert.Equal(1.5f, bend.transform.position.y, 3);
        Assert.True(bend.transform.position.x > 4);
        Assert.Equal(-2.5f, cross.transform.position.x, 3);
        Assert.True(cross.transform.position.y > 0);
        // A truck at a closed road edge, one in a blocked zone and the two trucks 0.3 apart must
        // all be destroyed.
        Assert.All(new[] { closed, zone, crashing, crashed }, t => Assert.False(Alive(t.gameObject)));
    }

    [Fact]
    public void TheRightStoreTakesTheDeliveryAndAWrongOneCrashesTheTruck()
    {
        Find<GameManager>().StartGame();
        Run(0.1f);
        StoreBehaviour[] stores = All<StoreBehaviour>();
        // A truck set on a store's own position with that store's name must be taken in within six
        // frames.
        DeliveryTruckController truck = Truck(stores[0].transform.position.x, stores[0].transform.position.y, stores[0].StoreName);
        Run(0.1f);
        Assert.False(Alive(truck.gameObject));
        Assert.Equal("Correct: 1", MainScene.CorrectLabel.text);
        NounBehaviour noun = Find<NounBehaviour>();
        // The pop-up names the delivered noun and plays its success particles.
        Assert.Equal("Bread", Field<TextMeshProUGUI>(noun, "noun").text);
        Assert.True(Field<ParticleSystem>(noun, "successParticles").isPlaying);

        // The same name sent to a different store counts a crash and leaves the correct count at
        // 1.
        Truck(stores[1].transform.position.x, stores[1].transform.position.y, stores[0].StoreName);
        Run(0.1f);
        Assert.Equal("Crashes: 1", MainScene.CrashesLabel.text);
        Assert.Equal("Correct: 1", MainScene.CorrectLabel.text);
    }

    [Fact]
    public void CrashesInAGameCostLivesAndTheLastEndsTheGame()
    {
        // Outside a game a crash destroys the truck but counts nothing and shows no pop-up.
        Truck(-6.75f, 3.5f);
        Run(0.1f);
        Assert.Equal(0, Find<ScoreManager>().crashes);
        Assert.Empty(All<NounBehaviour>());

        GameManager game = Find<GameManager>();
        game.StartGame();
        Run(1.1f);
        Truck(-6.75f, 3.5f);
        Run(0.1f);
        // During a game each crash counts, shows failure particles and logs the crash sound.
        Assert.Equal("Crashes: 1", MainScene.CrashesLabel.text);
        Assert.True(Field<ParticleSystem>(Find<NounBehaviour>(), "failureParticles").isPlaying);
        Assert.Contains("Sound: crash", Log.ToString());

        Truck(-6.75f, 3.5f);
        Run(0.1f);
        Truck(-6.75f, 3.5f);
        Run(0.1f);
        // The third crash ends the game at once.
        Assert.False(game.GameStarted);
        // After 102 more frames the trucks and stores are gone and the start screen has faded back
        // to alpha 1.
        Run(1.7f);
        Assert.Empty(All<DeliveryTruckController>());
        Assert.Empty(All<StoreBehaviour>());
        Assert.All(Field<List<Graphic>>(Find<StartScreenAnimator>(), "startScreenGraphics"), g => Assert.Equal(1f, g.canvasRenderer.GetAlpha()));

        Run(0.3f);
        // After 18 more frames the scene has reloaded with a new GameManager, and the crash count
        // of 3 survives the reload.
        Assert.NotSame(game, Find<GameManager>());
        Assert.Equal("Crashes: 3", MainScene.CrashesLabel.text);
    }

    [Fact]
    public void TheShippingLabelGrowsWhileTheMouseIsNearTheTruck()
    {
        DeliveryTruckController truck = Truck(.5f, -2.5f);
        // The mouse is 0.4 units from the truck; after 30 frames the label's scale must exceed
        // 1.9.
        Mouse(.9f, -2.5f);
        Run(0.5f);
        Assert.True(truck.shippingLabelObject.transform.localScale.x > 1.9f);

        // At 1.1 units away the label shrinks back below 1.1 within 30 frames.
        Mouse(1.6f, -2.5f);
        Run(0.5f);
        Assert.True(truck.shippingLabelObject.transform.localScale.x < 1.1f);
    }

    [Fact]
    public void TheNounPopUpRisesFadesAndGoes()
    {
        Truck(.5f, -2.5f).SpawnNoun(true);
        Run(0.1f);
        NounBehaviour noun = Find<NounBehaviour>();
        float start = noun.transform.position.y;
        Run(1.4f);
        // Over 84 frames the pop-up rises more than half a unit and its panel starts fading.
        Assert.True(noun.transform.position.y > start + .5f);
        Assert.True(Field<Image>(noun, "panel").canvasRenderer.GetAlpha() < 1);

        // 36 more frames and the pop-up has removed itself.
        Run(0.6f);
        Assert.Empty(All<NounBehaviour>());
    }

    [Fact]
    public void ReloadKeepsTheScoresAndOneGlobalControlAndJukebox()
    {
        Run(0.1f);
        GameManager old = Find<GameManager>();
        GameObject jukebox = GameObject.FindGameObjectsWithTag("Jukebox").Single();
        GlobalControl.Instance.correctDeliveries = 2;

        // The key counts as down only for the next frame.
        Input.Press("r");
        Run(0.1f);
        Assert.NotSame(old, Find<GameManager>());
        // The new scene reads the correct count from GlobalControl, and reloading must not
        // duplicate GlobalControl or the tagged jukebox object.
        Assert.Equal("Correct: 2", MainScene.CorrectLabel.text);
        Assert.Single(All<GlobalControl>());
        Assert.Equal(new[] { jukebox }, GameObject.FindGameObjectsWithTag("Jukebox"));
    }

    [Fact]
    public void CloudsComeAtOnceAndEveryDelayDriftLeftAndGo()
    {
        Engine.Step();
        CloudBehaviour first = All<CloudBehaviour>().Single();
        // The first cloud appears on the very first step at x 12.5.
        Assert.Equal(12.5f, first.transform.position.x);

        Run(1);
        Assert.True(first.transform.position.x < 12);
        // 10.1 seconds in, a second cloud has appeared; 30 seconds more and the first has drifted
        // out and been removed.
        Run(9.1f);
        Assert.Equal(2, All<CloudBehaviour>().Length);
        Run(30);
        Assert.DoesNotContain(first, All<CloudBehaviour>());
    }
}
