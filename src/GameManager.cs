/*
 * Coordinates a round. StartGame fades out the start screen, sets up the stores, zeroes the score
 * and starts truck spawning; a second call does nothing while a round is running. EndGame stops
 * spawning, clears every store, fades the start screen back in and reloads the scene after two
 * seconds, and the scores survive the reload through GlobalControl. Pressing R reloads the scene
 * at any time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private StoreSpawner storeSpawner;
    [SerializeField]
    private StartScreenAnimator startScreenAnimator;
    [SerializeField]
    private ScoreManager scoreManager;
    [SerializeField]
    private DeliveryTruckSpawner truckSpawner;

    public int maxLives;
    private bool gameStarted;

    public bool GameStarted { get => gameStarted; }

    void Start()
    {
        Application.targetFrameRate = 60;
    }

    void Update()
    {
        if(Input.GetKeyDown("r"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void StartGame()
    {
        if(!gameStarted)
        {
            gameStarted = true;
            startScreenAnimator.FadeOut();
            storeSpawner.Initialize();
            scoreManager.Reset();
            truckSpawner.StartGame();
        }
    }

    public void EndGame()
    {
        if(gameStarted)
        {
            truckSpawner.StopSpawning();

            foreach(StoreBehaviour store in FindObjectsOfType<StoreBehaviour>())
            {
                store.Clear();
            }

            startScreenAnimator.FadeIn();
            // Cleared at once, so during the two-second wait before the reload, crashes no longer
            // count and tiles cannot be dragged.
            gameStarted = false;

            StartCoroutine(EndGameInTime());
        }
    }

    IEnumerator EndGameInTime()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
