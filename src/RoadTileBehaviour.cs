/*
 * A base road tile. At start it collects the positions of its child nodes, and when a truck enters
 * its trigger it chooses the truck's entry and exit among the outer nodes. If the nearest node is
 * tagged No Node, the truck crashes. Otherwise the center nodes, sorted nearest-first, and the
 * furthest open outer node go to the truck's movement controller. Subclasses replace this routing
 * by overriding GoToNodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadTileBehaviour : MonoBehaviour
{
    /// <summary>
    /// World positions captured once in Start, so they do not follow the tile if it moves later.
    /// </summary>
    protected List<Vector2> centerNodes = new List<Vector2>();
    protected List<Transform> outerNodes = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
        //Get stuff out of children
        foreach (Transform node in transform)
        {
            // Only direct children are scanned, and children with other tags are ignored.
            if (node.gameObject.tag.Equals("Center Node"))
            {
                centerNodes.Add(node.position);
            }
            else if (node.gameObject.tag.Equals("Outer Node") || node.gameObject.tag.Equals("No Node"))
            {
                outerNodes.Add(node);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag.Equals("Truck"))
		{
			GoToNodes(other);
		}
	}

    void OnTriggerExit2D(Collider2D collision)
    {
    }

	/// <summary>
	/// outerNodes must hold at least one node. On a tile with one open node 0.5 units from the
	/// truck and another 2.5 units away, the near node is the entry and the far node is the exit.
	/// </summary>
	protected virtual void GoToNodes(Collider2D other)
	{
		Vector2 truckPosition = other.transform.position;
		// Both searches start from node 0, which as a "No Node" gives way to any exit; the
		// furthest non-"No Node" exit becomes the destination.
		Vector2 furthestNode = outerNodes[0].position;
		float maxNodeDistance = outerNodes[0].tag.Equals("No Node") ? -1f : Vector2.Distance(truckPosition, furthestNode);

		Transform closestNode = outerNodes[0];
		// Starts from node 0 whatever its tag, so a No Node can win as the closest node.
		float minNodeDistance = Vector2.Distance(truckPosition, furthestNode);

		for (int i = 1; i < outerNodes.Count; i++)
		{
			if (Vector2.Distance(truckPosition, outerNodes[i].position) > maxNodeDistance && !outerNodes[i].tag.Equals("No Node"))
			{
				furthestNode = outerNodes[i].position;
				maxNodeDistance = Vector2.Distance(truckPosition, furthestNode);
			}

			if (Vector2.Distance(truckPosition, outerNodes[i].position) < minNodeDistance)
			{
				closestNode = outerNodes[i];
				minNodeDistance = Vector2.Distance(truckPosition, closestNode.position);
			}
		}
		
		if (closestNode.tag.Equals("No Node"))
		{
			other.GetComponent<DeliveryTruckController>().Crash();
			return;
		}

		// Sorting by squared distance gives the same order as sorting by distance, without taking
		// square roots.
		centerNodes.Sort((v1, v2) =>
            (v1 - (Vector2)other.transform.position).sqrMagnitude.CompareTo((v2 - (Vector2)other.transform.position).sqrMagnitude));

        other.GetComponent<VehicleMovementController>().GoToCenterPoint(centerNodes, furthestNode);
    }
}
