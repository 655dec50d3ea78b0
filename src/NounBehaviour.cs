/*
 * Shows a popup for a delivered or crashed noun. It plays success or failure particles and rises
 * animationDistance units over initialDelay plus animationTime seconds. After initialDelay it
 * fades its panel and text together, and it destroys itself once the panel is fully transparent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

public class NounBehaviour : MonoBehaviour
{
    [SerializeField]
    private Image panel;
    [SerializeField]
    private TextMeshProUGUI noun;
    [SerializeField]
    private float initialDelay;
    [SerializeField]
    private float animationTime;
    [SerializeField]
    private float animationDistance;
    [SerializeField]
    private ParticleSystem successParticles;
    [SerializeField]
    private ParticleSystem failureParticles;

    private Vector3 startPosition;
    private Vector3 endPosition;
    private float startTime;


    /// <summary>
    /// Called right after instantiation; it sets the start time and the end point that the motion
    /// in Update depends on.
    /// </summary>
    public void Initialize(string noun, bool success)
    {
        this.noun.text = noun;
        startTime = Time.time;
        startPosition = transform.position;
        endPosition = new Vector3(transform.position.x, transform.position.y + animationDistance, transform.position.z);

        if (success)
        {
            successParticles.Play();
        }
        else
        {
            failureParticles.Play();
        }

        StartCoroutine(WaitAndFade());
    }

    IEnumerator WaitAndFade()
    {
        yield return new WaitForSeconds(initialDelay);
        // Image and text fade together; the panel's renderer alpha decides when the object is destroyed.
        panel.CrossFadeAlpha(0f, animationTime, false);
        noun.CrossFadeAlpha(0f, animationTime, false);
    }

    void Update()
    {
        float elapsedTime = Time.time - startTime;
        // The rise spans both the delay and the fade: with initialDelay 0.5 and animationTime 1,
        // the noun reaches its end point at 1.5 seconds, just as the fade finishes.
        Vector3 newPosition = Vector3.Lerp(startPosition, endPosition, elapsedTime / (animationTime + initialDelay));
        transform.position = newPosition;

        if (panel.canvasRenderer.GetAlpha() <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
