/*
 * Runs a round of trucks. StartGame fades out any leftover trucks and starts two coroutines: one
 * waits for the parsed shipping data, and the other waits for that data plus initialDelay before
 * the first spawn. After that, a truck spawns whenever the interval has elapsed or no truck is on
 * the road. The interval drops by one second per spawn, from 30 down to a floor of 10. Each truck
 * takes one shipping record out of the shared pool and three distinct adjective slots out of five.
 * The slot weights shift from the first three slots towards the last two as more trucks spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeliveryTruckSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject truckPrefab;
    /// <summary>
    /// Not serialized: StartGame sets it to 30, and each spawn lowers it by one until it reaches
    /// 10.
    /// </summary>
    private int secondsBetweenSpawn;
    [SerializeField]
    private List<Transform> spawnPoints;
    [SerializeField]
    private int initialDelay;
    [SerializeField]
    private int maxDifficulty;

    private System.Random rng;
    private List<ShippingDataParser.ShippingData> shippingData;
    private int trucksSpawned;

    /// <summary>
    /// Per-slot weights for the five adjective columns, at the first truck and at maxDifficulty
    /// trucks. Each array sums to 1, and slots 3 and 4 start at zero.
    /// </summary>
    private float[] initialChance = new float[] { 1f/3f, 1f/3f, 1f/3f, 0f, 0f };
    private float[] endChance = new float[] { 1f/9f, 1f/9f, 1f/9f, 1f/3f, 1f/3f };

    // Start is called before the first frame update
    void Start()
    {
        rng = new System.Random();
    }

    public void StartGame()
    {
        foreach (GameObject truck in GameObject.FindGameObjectsWithTag("Truck"))
        {
            // Kill fades a truck out without counting a crash, unlike Crash.
            truck.GetComponent<DeliveryTruckController>().Kill();
        }
        
        trucksSpawned = 0;
        secondsBetweenSpawn = 30;
        StartCoroutine(GetShippingData());
        StartCoroutine(WaitAndSpawn());
    }

    IEnumerator GetShippingData()
    {
        // This is the parser's own list, not a copy, so removals in SpawnTruck also shrink
        // AllShippingData.
        shippingData = GetComponent<ShippingDataParser>().AllShippingData;

        // The parser fills its list only when CreateShippingData runs, so this checks again once
        // per frame until then.
        while(shippingData == null)
        {
            yield return new WaitForEndOfFrame();
            shippingData = GetComponent<ShippingDataParser>().AllShippingData;
        }
    }

    IEnumerator WaitAndSpawn()
    {
        while (shippingData == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // The first truck comes initialDelay seconds after the data is ready; the one-second loop
        // below times every later spawn.
        yield return new WaitForSeconds(initialDelay);
		SpawnTruck();
		int seconds = 0;

        while(true)
        {
            yield return new WaitForSeconds(1);
            seconds++;

            // Checking if trucks are on the road
            if (seconds >= secondsBetweenSpawn || GameObject.FindGameObjectsWithTag("Truck").Count() < 1)
            {
				SpawnTruck();
				seconds = 0;

                // Starting from 30, the interval reaches its floor of 10 after 20 spawns, whether
                // those spawns were timed or triggered by an empty road.
                if (secondsBetweenSpawn > 10)
                {
                    secondsBetweenSpawn--;
                }
			}
        }
    }

    private void SpawnTruck()
    {
        Transform spawnPoint = spawnPoints[rng.Next(0, spawnPoints.Count)];

        // z = 2 puts every truck at the same depth, whatever the spawn point's own z.
        Vector3 spawnPosition = new Vector3(spawnPoint.position.x, spawnPoint.position.y, 2f);
        GameObject truckObject = Instantiate(truckPrefab, spawnPosition, Quaternion.identity);

        // Each record is used at most once. Once all of them are taken, Next(0, 0) returns 0 and
        // the lookup throws.
        ShippingDataParser.ShippingData newShippingData = shippingData[rng.Next(0, shippingData.Count)];

        // Removing shippingData so we don't get any doubles in the falling nouns warehouse
        shippingData.Remove(newShippingData);

        // Getting random adjective indeces
        List<int> adjIndeces = GetAdjectiveIndeces();

        // The adjectives come in the order their slots were drawn, not in column order.
        List<string> adjectives = new List<string>()
        {
            newShippingData.adjectives[adjIndeces[0]],
            newShippingData.adjectives[adjIndeces[1]],
            newShippingData.adjectives[adjIndeces[2]]
        };

        truckObject.GetComponent<DeliveryTruckController>().SetData(adjectives, newShippingData.noun, newShippingData.target);
        trucksSpawned++;
    }

    public void StopSpawning()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Builds cumulative bands from the interpolated weights, then draws until three different
    /// slots are chosen.
    /// </summary>
    private List<int> GetAdjectiveIndeces()
    {
        float[] chanceIntervals = new float[5];
        List<int> chosenAdjectives = new List<int>();

        for (int i = 0; i < chanceIntervals.Count(); i++)
        {
            // Linear interpolation: with maxDifficulty 10 and 5 trucks spawned, slots 0 to 2 weigh
            // (1/3 + 1/9) / 2 = 2/9 and slots 3 and 4 weigh 1/6. A maxDifficulty of 0 or less goes
            // straight to endChance, so there is no division by zero.
            chanceIntervals[i] = trucksSpawned < maxDifficulty 
                ? initialChance[i] + (endChance[i] - initialChance[i]) * trucksSpawned / maxDifficulty 
                : endChance[i];

            if(i > 0)
            {
                // Running totals: at the first truck the bands end at 1/3, 2/3, 1, 1, 1, so slots
                // 3 and 4 are never drawn and the result is some order of 0, 1 and 2. At full
                // difficulty the bands end at 1/9, 2/9, 1/3, 2/3, 1.
                chanceIntervals[i] += chanceIntervals[i - 1];
            }
        }

        while (chosenAdjectives.Count < 3)
        {
            // A roll falls in the first band above it. Rolls landing on a taken index choose
            // nothing, so the loop rolls again.
            float random = (float)rng.NextDouble();

            for(int i = 0; i < chanceIntervals.Count(); i++)
            {
                if(random < chanceIntervals[i])
                {
                    if (!chosenAdjectives.Contains(i))
                    {
                        chosenAdjectives.Add(i);
                    }
                    break;
                }
            }
        }

        if(chosenAdjectives.Count != 3)
        {
            Debug.LogError("DID NOT GET 3 INDECES");
        }

        return chosenAdjectives;
    }
}
