/*
 * Keeps the tile tray stocked with five draggable road tiles, adding at most one per frame. It
 * deals tile types 0 to 6 like a shuffled deck, so each of the seven appears once before any type
 * repeats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DraggableRoadSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject draggableRoadPrefab;
    [SerializeField]
    private GameObject roadTileHolder;
    
    private List<int> indeces;
    private System.Random rng;

    // Start is called before the first frame update
    void Start()
    {
        rng = new System.Random();
        ResetIndeces();
    }

    // Update is called once per frame
    void Update()
    {
        if(roadTileHolder.transform.childCount < 5)
        {
            SpawnRoad();
        }

        // The refill happens after the spawn in the same frame, and SpawnRoad takes at most one
        // index per frame, so SpawnRoad never finds the list empty.
        if(indeces.Count < 1)
        {
            ResetIndeces();
        }
    }

    private void SpawnRoad()
    {
		// Orders the remaining indexes by random keys and takes the first, which is a uniform pick
		// from what is left.
		int index = indeces.OrderBy(a => rng.Next()).Take(1).ToList()[0];

        indeces.Remove(index);

        GameObject roadTile = Instantiate(draggableRoadPrefab, roadTileHolder.transform);
        roadTile.GetComponent<DraggableRoadTileBehaviour>().Initialize(index);
    }

    private void ResetIndeces()
    {
        indeces = new List<int>()
        {
            0,1,2,3,4,5,6
        };
    }
}
