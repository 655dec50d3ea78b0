using UnityEngine;
using System.Collections.Generic;

public class VehicleMovementController : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private List<Vector2> route = new List<Vector2>();
    private Vector2 heading;

    /// <summary>
    /// Replaces what is left of the route. The nodes are copied, since the tile re-sorts its list
    /// for the next truck.
    /// </summary>
    public void GoToCenterPoint(List<Vector2> centerNodes, Vector2 exitNode)
    {
        route = new List<Vector2>(centerNodes);
        route.Add(exitNode);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 position = transform.position;

        if (route.Count > 0)
        {
            heading = (route[0] - position).normalized;
            position = Vector2.MoveTowards(position, route[0], speed * Time.deltaTime);

            if (position == route[0])
            {
                route.RemoveAt(0);
            }
        }
        else
        {
            // Past the exit the truck keeps its heading until the next tile, store or crash.
            position += heading * (speed * Time.deltaTime);
        }

        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
}
