/*
 * Keeps one instance across scene loads, holding the delivery and crash counts that ScoreManager
 * writes and reads back after a reload. Any later copy destroys its own object in Awake.
 */
using UnityEngine;

public class GlobalControl : MonoBehaviour
{
    public static GlobalControl Instance;

    public int correctDeliveries;
    public int crashes;

    void Awake()
    {
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
