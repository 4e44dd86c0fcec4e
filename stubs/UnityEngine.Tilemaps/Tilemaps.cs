// Stand-in for Unity's API, written for this project: tiles and tilemaps, one cell a unit of the tilemap's transform.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    public class Tilemap : Behaviour
    {
        private readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        /// <summary>A null tile clears the cell.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
                tiles.Remove((position.x, position.y, position.z));
            else
                tiles[(position.x, position.y, position.z)] = tile;
        }

        public TileBase GetTile(Vector3Int position)
        {
            return tiles.TryGetValue((position.x, position.y, position.z), out TileBase tile) ? tile : null;
        }

        public void ClearAllTiles() => tiles.Clear();

        public Vector3Int WorldToCell(Vector3 position)
        {
            Vector3 origin = transform.position, scale = transform.localScale;
            // Only the transform's position and scale set the cell here, with z always 0; Unity
            // uses the grid's cell size and the full transform, rotation included.
            return new Vector3Int((int)MathF.Floor((position.x - origin.x) / scale.x), (int)MathF.Floor((position.y - origin.y) / scale.y));
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return transform.position + Vector3.Scale(transform.localScale, new Vector3(cell.x, cell.y));
        }
    }

    public class TilemapRenderer : Behaviour
    {
        public Material material;
    }

    public class TilemapCollider2D : Collider2D
    {
        internal override bool Holds(Vector2 point)
        {
            Tilemap tilemap = GetComponent<Tilemap>();
            return tilemap.GetTile(tilemap.WorldToCell(point)) != null;
        }

        internal override IEnumerable<Bounds> Solids(Bounds area)
        {
            Tilemap tilemap = GetComponent<Tilemap>();
            Vector3Int low = tilemap.WorldToCell(area.min), high = tilemap.WorldToCell(area.max);
            Vector3 cellSize = tilemap.transform.localScale;
            for (int x = low.x; x <= high.x; x++)
            {
                for (int y = low.y; y <= high.y; y++)
                {
                    Vector3Int cell = new Vector3Int(x, y);
                    // Any set tile counts as a solid full cell here; Unity shapes it by the tile's
                    // collider type.
                    if (tilemap.GetTile(cell) == null)
                        continue;
                    Bounds solid = new Bounds(tilemap.CellToWorld(cell) + cellSize * 0.5f, cellSize);
                    if (Physics2D.Overlap(solid, area))
                        yield return solid;
                }
            }
        }
    }
}
