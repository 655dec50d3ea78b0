/*
 * Switches between the main menu and the credits screen by activating one list of objects and
 * deactivating the other. The two methods mirror each other, so an object placed in both lists
 * ends up in the state set by the second loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreditsScreenAnimator : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> mainMenuObjects;
    [SerializeField]
    private List<GameObject> creditsMenuObjects;

    public void GoToCredits()
    {
        foreach (GameObject menuObject in mainMenuObjects)
        {
            menuObject.SetActive(false);
        }

        foreach (GameObject creditsObject in creditsMenuObjects)
        {
            creditsObject.SetActive(true);
        }
    }

    public void GoToMenu()
    {
        foreach (GameObject menuObject in mainMenuObjects)
        {
            menuObject.SetActive(true);
        }

        foreach (GameObject creditsObject in creditsMenuObjects)
        {
            creditsObject.SetActive(false);
        }
    }
}
