/*
 * Keeps its object across scene loads, and destroys that object if, at its start, more than one
 * object tagged Jukebox exists.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);

        if (GameObject.FindGameObjectsWithTag("Jukebox").Length > 1)
        {
            Destroy(this.gameObject);
        }
    }
}
