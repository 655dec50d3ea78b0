/*
 * Moves a cloud 25 units to the left at a steady rate over animationTime. At the same time it bobs
 * the cloud between its starting height and one unit above, and each rise or fall takes
 * bounceTime. The horizontal position is recomputed every frame from the fixed start and end
 * points, while the vertical leg restarts from the current height at each turn. The cloud destroys
 * itself once it reaches the end of its drift.
 */
using UnityEngine;

public class CloudBehaviour : MonoBehaviour
{
	/// <summary>
	/// Seconds for the whole 25-unit drift to the left.
	/// </summary>
	[SerializeField]
	private float animationTime;
	/// <summary>
	/// Seconds for each one-unit rise or fall.
	/// </summary>
	[SerializeField]
	private float bounceTime;

	private float startTime;
	private Vector3 startPosition;
	private Vector3 endPosition;

	private float startBounceTime;
	private float startBounceY;

	private bool rising;

	void Start()
	{
		startTime = Time.time;
		startBounceTime = Time.time;
		startPosition = transform.position;
		endPosition = transform.position - new Vector3(25f, 0);

		startBounceY = startPosition.y;
		rising = true;
	}

    // Update is called once per frame
    void Update()
    {
        float elapsedTime = Time.time - startTime;
		float x = Vector3.Lerp(startPosition, endPosition, elapsedTime / animationTime).x;
		float y = transform.position.y;

		if (rising)
		{
			// Rising leg: with a base of y = 2, y climbs from 2 to 3 over bounceTime seconds, and
			// Lerp clamps it at 3 until the turn below fires.
			y = Mathf.Lerp(startBounceY, startBounceY + 1f, (Time.time - startBounceTime) / bounceTime);
			if (transform.position.y >= startBounceY + 1f)
			{
				rising = false;
				startBounceTime = Time.time;
				// The falling leg starts from the height actually reached, so for base 2 it goes
				// from 3 back down to 2, which keeps the bob between those two heights.
				startBounceY = transform.position.y;
			}
		}
		else
		{
			y = Mathf.Lerp(startBounceY, startBounceY - 1f, (Time.time - startBounceTime) / bounceTime);
			if (transform.position.y <= startBounceY - 1f)
			{
				rising = true;
				startBounceTime = Time.time;
				startBounceY = transform.position.y;
			}
		}

		transform.position = new Vector3(x, y);

		// Lerp clamps at 1, so once animationTime has passed x lands exactly on endPosition.x and
		// this check fires.
		if (transform.position.x <= endPosition.x)
		{
			Destroy(this.gameObject);
		}
    }
}
