/*
 * A tray tile that the player drags onto the level grid. The index from the spawner picks both the
 * sprite it shows and the Tile it places. A press starts a drag only during a game and tells the
 * grid to begin highlighting. On release the grid is asked to place the tile: on success the grid
 * destroys this object, and otherwise the tile snaps back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using UnityEngine.EventSystems;

public class DraggableRoadTileBehaviour : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private List<Tile> tiles;
    [SerializeField]
    private List<Sprite> tileSprites;
    [SerializeField]
    private Image attachedImage;

    public Tile AssignedTile { get => assignedTile; }

    private Tile assignedTile;
    private bool dragging;
    private GridBehaviour levelGrid;
    private Vector3 initialPosition;

    /// <summary>
    /// Must run before any press, because the drag handlers use levelGrid. tiles and tileSprites
    /// have to match index for index and cover the spawner's range of 0 to 6.
    /// </summary>
    public void Initialize(int index)
    {
        levelGrid = FindObjectOfType<GridBehaviour>();

        attachedImage.sprite = tileSprites[index];
        assignedTile = tiles[index];
    }

    // Update is called once per frame
    void Update()
    {
        if(dragging)
        {
            // While dragging, the tile follows the raw screen position of the pointer.
            transform.position = Input.mousePosition;
        }
    }

    #region IPointerDownHandler Implementation
    public void OnPointerDown(PointerEventData eventData)
    {
        if(FindObjectOfType<GameManager>().GameStarted)
        {
            // The local position is saved so that a failed drop can put the tile back where it was
            // in the tray.
            initialPosition = transform.localPosition;
            levelGrid.TileDragging(true);
            dragging = true;
        }
    }
    #endregion IPointerDownHandler Implementation

    #region IPointerUpHandler Implementation
    public void OnPointerUp(PointerEventData eventData)
    {
        if(dragging)
        {
            levelGrid.TileDragging(false);
            dragging = false;

            // On success the grid has already destroyed this object, so only the failure branch
            // has work to do.
            if(!levelGrid.AssignTile(this))
            {
                // Reset position
                transform.localPosition = initialPosition;
            }
            
        }
    }
    #endregion IPointerUpHandler Implementation
}
