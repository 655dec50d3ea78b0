using UnityEngine;

public class StoreBehaviour : MonoBehaviour
{
    /// <summary>
    /// The same as the shipping table's target column.
    /// </summary>
    [SerializeField]
    private string storeName;

    public string StoreName { get => storeName; }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Truck"))
        {
            DeliveryTruckController truck = other.GetComponent<DeliveryTruckController>();

            // A truck at any store but its own crashes.
            if (truck.targetStorefront.Equals(storeName))
            {
                truck.SpawnNoun(true);
                FindObjectOfType<ScoreManager>().Deliver();
                Destroy(truck.gameObject);
            }
            else
            {
                truck.Crash();
            }
        }
    }

    public void Clear()
    {
        Destroy(gameObject);
    }
}
