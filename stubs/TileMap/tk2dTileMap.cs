// Tile-map library stand-in, written from the game's callers: a map's size in tiles and the size of a tile.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
    public tk2dTileMapData data = new tk2dTileMapData();
    public int width, height;
}

public class tk2dTileMapData
{
    public Vector3 tileSize = new Vector3(1, 1, 0);
}
