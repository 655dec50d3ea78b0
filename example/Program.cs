// The start: loads the scene on the Unity stand-in, presses Start as the start button would, runs the
// seconds given (40 by default) at 60 frames a second and prints the score labels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

int seconds = args.Length > 0 ? int.Parse(args[0]) : 40;
var seen = new HashSet<DeliveryTruckController>();
TMPro.TextMeshProUGUI label = null;
string state = null;
MainScene.Register();
SceneManager.LoadScene(MainScene.Name);
Run(1);
Debug.Log("Start pressed");
Object.FindObjectOfType<GameManager>().StartGame();
Run(seconds);
System.Console.WriteLine(MainScene.CrashesLabel.text + ", " + MainScene.CorrectLabel.text);

void Run(int duration)
{
    for (int frame = 0; frame < duration * 60; frame++)
    {
        Engine.Step();
        if (label != MainScene.CrashesLabel)
        {
            label = MainScene.CrashesLabel;
            Debug.Log($"{Time.time:0.0}s: scene {SceneManager.GetActiveScene().name} built");
        }
        string now = $"game {(Object.FindObjectOfType<GameManager>().GameStarted ? "on" : "off")}, {label.text}, {MainScene.CorrectLabel.text}";
        if (now != state && label.text != null)
        {
            Debug.Log($"{Time.time:0.0}s: {state = now}");
        }
        foreach (DeliveryTruckController truck in Object.FindObjectsOfType<DeliveryTruckController>().Where(seen.Add))
        {
            Debug.Log($"{Time.time:0.0}s: truck at {(Vector2)truck.transform.position} for {truck.targetStorefront}: {string.Join(", ", truck.adjectives)} ({truck.noun})");
        }
    }
}
