/*
 * Spawns a cloud prefab at once and then every delay seconds, at x = 12.5 with a random height,
 * and gives each cloud a random sprite from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CloudSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject cloudPrefab;
    [SerializeField]
    private List<Sprite> cloudSprites;
    [SerializeField]
    private float delay;

    private System.Random rng;

    // Start is called before the first frame update
    void Start()
    {
        rng = new System.Random();
        StartCoroutine(WaitAndSpawnCloud());
    }

    IEnumerator WaitAndSpawnCloud()
    {
        while (true)
        {
            SpawnCloud();
            yield return new WaitForSeconds(delay);
        }
    }

	private void SpawnCloud()
    {
		// NextDouble gives a value in [0, 1), so the height falls in [-6, 6): a roll of 0.75 gives
		// (1.5 - 1) * 6 = 3.
		float randomY = (float)((rng.NextDouble() * 2 - 1) * 6);
        Vector3 spawnPosition = new Vector3(12.5f, randomY, 0f);
		GameObject newCloud = Instantiate(cloudPrefab, spawnPosition, Quaternion.identity);
        // Next(Count) picks any index from 0 to Count - 1, so the list must not be empty, and the
        // prefab needs a SpriteRenderer.
        newCloud.GetComponent<SpriteRenderer>().sprite = cloudSprites[rng.Next(cloudSprites.Count)];
    }
}
