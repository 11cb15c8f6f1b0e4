/*
 * Clears a fixed 3 by 3 patch of tiles when the scene starts, then stores every tile left in the
 * map's bounds in tileBase.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    [SerializeField] private UnityEngine.Tilemaps.Tilemap tileCurrent;
    public UnityEngine.Tilemaps.TileBase[] tileBase;

    private void Start()
    {
        SetTilesEvent1();
    }

    /// <summary>
    /// The loops cover x from 15 to 17 and y from -3 to -1, nine cells in all. Setting a cell to
    /// null removes its tile.
    /// </summary>
    public void SetTilesEvent1()
    {
        for (int i = 15; i < 18; i++)
        {
            for (int j = -3; j < 0; j++)
            {
                tileCurrent.SetTile(new Vector3Int(i, j, 0), null);
            }
        }
        // GetTilesBlock returns the bounds as one flat array, with empty cells as null.
        tileBase = tileCurrent.GetTilesBlock(tileCurrent.cellBounds);
    }

    void Update()
    {

    }
}
