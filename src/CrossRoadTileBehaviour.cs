/*
 * Routes a truck across a four-way tile. The edge node nearest the truck is its entry, and the
 * node two places further on in the list (mod 4) is its exit, so the truck drives straight
 * through. The base class's center nodes are sorted nearest-first and handed to the truck's
 * movement controller together with that exit. This override never makes the truck crash.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CrossRoadTileBehaviour : RoadTileBehaviour
{
    [SerializeField]
    private List<Transform> edgeNodes;

    protected override void GoToNodes(Collider2D other)
	{
		Vector2 truckPosition = other.transform.position;

		// Sorts all edge nodes by their distance to the truck and keeps the first, so edgeNodes
		// needs at least one entry.
		Transform closestNode = edgeNodes.OrderBy(e => Vector2.Distance(truckPosition, e.transform.position)).ToList()[0];
		
		Vector2 oppositeNode = new Vector2(0, 0);

		switch (edgeNodes.IndexOf(closestNode))
		{
			case 0: oppositeNode = edgeNodes[2].position;
			break;
			case 1: oppositeNode = edgeNodes[3].position;
			break;
			case 2: oppositeNode = edgeNodes[0].position;
			break;
			case 3: oppositeNode = edgeNodes[1].position;
			break;
		}

		// The zero vector stands for "not set", so this also logs when the exit really sits at the
		// world origin.
		if (oppositeNode == new Vector2(0, 0))
		{
			Debug.LogError("FURTHEST NODE IS 0,0");
		}

		centerNodes.Sort((v1, v2) =>
            (v1 - (Vector2)other.transform.position).sqrMagnitude.CompareTo((v2 - (Vector2)other.transform.position).sqrMagnitude));

		other.GetComponent<VehicleMovementController>().GoToCenterPoint(centerNodes, oppositeNode);
	}
}
