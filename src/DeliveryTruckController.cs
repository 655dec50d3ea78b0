/*
 * Carries one delivery: SetData writes the noun, the target store and the adjectives, and the
 * label grows while the mouse is within one unit of the truck. A crash, whether from hitting
 * another truck or from a call by another script, counts only while a game is running. In that
 * case it spawns the noun as a failure and plays a sound, and in every case the truck is
 * destroyed. Kill instead fades the truck out without scoring over 0.8 seconds. SpawnNoun takes a
 * success flag that chooses which particle effect the noun popup plays.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Collections;

public class DeliveryTruckController : MonoBehaviour
{
    public List<string> adjectives;
    public string noun;
    public string targetStorefront;
    public GameObject shippingLabelObject;

    private ShippingLabelController shippingLabelScript;
    private const float labelMouseRadius = 1f;

	[SerializeField]
	private List<TextMeshProUGUI> labelAdjectives;
    [SerializeField]
    private GameObject nounPrefab;
    [SerializeField]
    private AudioClip crashSound;

    private bool killed;

    // Start is called before the first frame update
    void Start()
    {
        // Update relies on this cached script, so shippingLabelObject must carry a
        // ShippingLabelController.
        shippingLabelScript = shippingLabelObject.GetComponent<ShippingLabelController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once Kill has run the label is inactive, so hover handling stops.
        if (!killed)
        {
            // The mouse is converted to world space so it can be compared with the truck's
            // position; the Vector2 conversion drops z.
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float distance = Vector2.Distance(mousePosition, transform.position);

            if (distance < labelMouseRadius)
            {
                shippingLabelScript.Grow();
            }
            else
            {
                shippingLabelScript.Shrink();
            }
        }
    }

    public void SetData(List<string> adj, string n, string target)
    {
        adjectives = adj;
        noun = n;
        targetStorefront = target;

        // Writes one label text per adjective, so labelAdjectives needs at least as many entries
        // as the list passed in, which is three from the spawner.
        for (int i = 0; i < adjectives.Count; i++)
        {
            labelAdjectives[i].text = adjectives[i];
        }
    }

    public void Crash()
    {
        Debug.Log("Crash");

        // Outside a running game the truck is removed with no score change, no noun and no sound.
        if (FindObjectOfType<GameManager>().GameStarted)
        {
            FindObjectOfType<ScoreManager>().Crash();
            SpawnNoun(false);
            
            Camera.main.GetComponent<AudioSource>().PlayOneShot(crashSound);
        }
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Each truck in the contact receives this callback, so a collision between two trucks
        // crashes both.
        if (collision.gameObject.tag.Equals("Truck"))
        {
            Crash();
        }
    }

    public void SpawnNoun(bool success)
    {
        // The noun appears 0.8 units above the truck and then animates itself.
        GameObject newNoun = Instantiate(nounPrefab, transform.position + new Vector3(0, 0.8f, 0), Quaternion.identity);
        newNoun.GetComponent<NounBehaviour>().Initialize(noun, success);
    }

    public void Kill()
    {
        killed = true;
        shippingLabelObject.SetActive(false);

        // The fade takes 0.8 seconds, the same as the wait in WaitAndDestroy, so the truck is
        // removed just as it becomes invisible.
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0f, .8f, false);
        StartCoroutine(WaitAndDestroy());
    }

    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(.8f);
        Destroy(gameObject);
    }
}
