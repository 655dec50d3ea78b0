// Stand-in for Unity's UI, TextMeshPro, EventSystems and Tilemap parts, in plain form. Not the
// engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private float fromAlpha, toAlpha, fadeStart, fadeTime = -1;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>Moves the canvas renderer's alpha to the alpha over the duration in game time.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            (fromAlpha, toAlpha, fadeStart, fadeTime) = (canvasRenderer.GetAlpha(), alpha, Time.time, duration);
            // ignoreTimeScale is ignored and the fade always follows Time.time, whereas Unity uses
            // unscaled time when it is true.
            Update();
        }

        private void Update()
        {
            if (fadeTime >= 0)
            {
                float progress = fadeTime > 0 ? (Time.time - fadeStart) / fadeTime : 1;
                canvasRenderer.SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, progress));
                fadeTime = progress >= 1 ? -1 : fadeTime;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Tilemaps
{
    [Flags]
    public enum TileFlags { None = 0, LockColor = 1 }

    public class Tile : Object
    {
        public GameObject gameObject;
        public TileFlags flags;
    }

    /// <summary>A tile and a colour per cell; a tile's gameObject is instantiated at the cell's centre.</summary>
    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, Tile> tiles = new();
        private readonly Dictionary<Vector3Int, Color> colors = new();
        private readonly Dictionary<Vector3Int, GameObject> instances = new();

        public void SetTile(Vector3Int cell, Tile tile)
        {
            if (instances.Remove(cell, out GameObject old))
            {
                Destroy(old);
            }
            tiles[cell] = tile;
            colors[cell] = Color.white;
            // A null tile throws here, whereas Unity's SetTile clears the cell.
            if (tile.gameObject != null)
            {
                Vector3 size = transform.parent.GetComponent<Grid>().cellSize;
                instances[cell] = Instantiate(tile.gameObject, transform.position + new Vector3((cell.x + .5f) * size.x, (cell.y + .5f) * size.y), Quaternion.identity);
            }
        }

        public T GetTile<T>(Vector3Int cell) where T : Tile => tiles.GetValueOrDefault(cell) as T;

        public bool HasTile(Vector3Int cell) => tiles.ContainsKey(cell);

        /// <summary>A tile flagged LockColor keeps its colour.</summary>
        public void SetColor(Vector3Int cell, Color color)
        {
            if (HasTile(cell) && !tiles[cell].flags.HasFlag(TileFlags.LockColor))
            {
                colors[cell] = color;
            }
        }

        public Color GetColor(Vector3Int cell) => colors.GetValueOrDefault(cell, Color.white);
    }
}
