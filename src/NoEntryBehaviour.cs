using UnityEngine;

public class NoEntryBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() { }

    /// <summary>
    /// Any truck entering this trigger crashes at once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Truck"))
        {
            other.GetComponent<DeliveryTruckController>().Crash();
        }
    }
}
