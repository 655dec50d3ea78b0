using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StoreSpawner : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> storePrefabs;
    [SerializeField]
    private List<Transform> storePoints;

    private System.Random rng = new System.Random();

    /// <summary>
    /// Places a different random store at each store point and hands their names to the parser.
    /// </summary>
    public void Initialize()
    {
        List<GameObject> chosenStores = storePrefabs.OrderBy(s => rng.Next()).Take(storePoints.Count).ToList();
        List<string> storeNames = new List<string>();

        for (int i = 0; i < chosenStores.Count; i++)
        {
            GameObject store = Instantiate(chosenStores[i], storePoints[i].position, Quaternion.identity);
            storeNames.Add(store.GetComponent<StoreBehaviour>().StoreName);
        }

        FindObjectOfType<ShippingDataParser>().CreateShippingData(storeNames);
    }
}
