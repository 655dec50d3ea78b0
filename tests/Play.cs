using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the scene that the start builds, on the stand-in's frame loop.</summary>
public abstract class Play
{
    protected readonly StringWriter Log = new StringWriter();

    protected Play()
    {
        Console.SetOut(Log);
        Engine.Clear();
        GlobalControl.Instance = null;
        MainScene.Register();
        SceneManager.LoadScene(MainScene.Name);
        Engine.Step();
    }

    protected static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Step();
        }
    }

    protected static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

    protected static T[] All<T>() => UnityEngine.Object.FindObjectsOfType<T>();

    protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static bool Alive(GameObject target) => Array.IndexOf(GameObject.FindGameObjectsWithTag(target.tag), target) >= 0;

    /// <summary>Puts the mouse over a world point (the camera shows 72 pixels a unit around the origin).</summary>
    protected static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x * 72 + 640, y * 72 + 360);

    protected static DeliveryTruckController Truck(float x, float y, string target = "Bakery")
    {
        DeliveryTruckController truck = UnityEngine.Object.Instantiate(MainScene.TruckPrefab, new Vector3(x, y), Quaternion.identity).GetComponent<DeliveryTruckController>();
        truck.SetData(new() { "crusty", "sliced", "baked" }, "Bread", target);
        return truck;
    }
}
