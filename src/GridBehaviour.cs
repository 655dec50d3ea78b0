/*
 * Highlights the ground cell under the mouse while a road tile is dragged, and places the tile
 * there on release. On each frame of a drag it restores the previous cell's color and clears the
 * highlight flag. It sets the flag again only if the current cell holds a tile without LockColor,
 * so AssignTile succeeds only when the last cell dragged over qualified. Placing a tile swaps in
 * the dragged tile's Tile, plays a click and destroys the dragged object.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class GridBehaviour : MonoBehaviour
{
    [SerializeField]
    private Grid grid;
    [SerializeField]
    private Tilemap groundTilemap;
    [SerializeField]
    private AudioClip clickSound;

    [Header("Tile Types")]
    [SerializeField]
    private Tile cross;
    [SerializeField]
    private Tile curve1;
    [SerializeField]
    private Tile curve2;
    [SerializeField]
    private Tile curve3;
    [SerializeField]
    private Tile curve4;
    [SerializeField]
    private Tile straight1;
    [SerializeField]
    private Tile straight2;

    private bool tileDragging;
    private Vector3Int highlightedTile;
    private bool highlighted;

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        if(tileDragging)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cell = grid.WorldToCell(mousePosition);

            // Adjust cell to match grid appropriately
            cell.x -= 5;
            cell.y -= 5;
            // z is forced to 0 so the lookups ignore the depth that comes from the mouse
            // conversion.
            cell.z = 0;

            if(highlightedTile != cell)
            {
                // Only the previous cell is reset here; the current cell is recolored below when
                // it qualifies.
                groundTilemap.SetColor(highlightedTile, Color.white);
            }

            // Reset every frame, so moving off the ground or onto a locked tile cancels the drop
            // target.
            ClearAssignedTile();

            if (groundTilemap.HasTile(cell))
            {
                // Tiles flagged LockColor are never offered as drop targets.
                if (!groundTilemap.GetTile<Tile>(cell).flags.HasFlag(TileFlags.LockColor))
                {
                    highlightedTile = cell;
                    highlighted = true;
                    groundTilemap.SetColor(cell, Color.green);
                }
            }
        }
    }

    public void TileDragging(bool state)
    {
        tileDragging = state;
        // Called both when a drag starts and when it ends, so no cell stays green.
        groundTilemap.SetColor(highlightedTile, Color.white);
    }

    public bool AssignTile(DraggableRoadTileBehaviour tile)
    {
        // highlighted keeps its value from the last drag frame, because Update stops changing it
        // once dragging is off.
        if(highlighted)
        {
            groundTilemap.SetTile(highlightedTile, tile.AssignedTile);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(clickSound);

            Destroy(tile.gameObject);
            return true;
        }
        return false;
    }

    private void ClearAssignedTile()
    {
        highlighted = false;
    }
}
