/*
 * Counts correct deliveries and crashes for the round and shows them on two labels. It copies them
 * into GlobalControl on every change and reads them back at start, so the last totals remain after
 * a scene reload. Reaching maxLives crashes ends the game through GameManager.
 */
using UnityEngine;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public int correctDeliveries;
    public int crashes;

    [SerializeField]
    private TextMeshProUGUI crashesLabel;
    [SerializeField]
    private TextMeshProUGUI correctLabel;
    [SerializeField]
    private GameManager gameManager;

    // Start is called before the first frame update
    void Start()
    {
        // GlobalControl.Instance is set in Awake, which runs before any Start in the scene, so it
        // is available here.
        LoadData();
    }

    // Update is called once per frame
    void Update() { }

    public void Reset()
    {
        correctDeliveries = 0;
        crashes = 0;
        UpdateLabels();
    }

    public void Crash()
    {
        crashes++;
        UpdateLabels();
        // With maxLives 3, the third crash ends the game; EndGame ignores later calls once the
        // round has stopped.
        if(crashes >= gameManager.maxLives)
        {
            gameManager.EndGame();
        }
    }

    public void Deliver()
    {
        correctDeliveries++;
        UpdateLabels();
    }

    private void UpdateLabels()
    {
        crashesLabel.text = string.Format("Crashes: {0}", crashes);
        correctLabel.text = string.Format("Correct: {0}", correctDeliveries);
        // Every label refresh also stores the counts, so GlobalControl always holds the current
        // values.
        SaveData();
    }

    public void SaveData()
    {
        GlobalControl.Instance.correctDeliveries = correctDeliveries;
        GlobalControl.Instance.crashes = crashes;
    }

    public void LoadData()
    {
        correctDeliveries = GlobalControl.Instance.correctDeliveries;
        crashes = GlobalControl.Instance.crashes;
        UpdateLabels();
    }
}
