/*
 * Describes one board layout cell by grid x, y and kind; Board leaves blank cells empty and places
 * breakable tiles, while normal entries change nothing.
 */
using UnityEngine;

public enum TileType
{
    Blank,
    Breakable,
    Normal
}

[System.Serializable]
public class TileInfo
{
    [Header("Position of Tile")]
    [Tooltip("X position on the grid")]
    public int x;
    [Tooltip("Y position on the grid")]
    public int y;

    [Tooltip("What kind of tile do you want to display on the tile placement on the grid")]
    public TileType tileType;

    public TileInfo(int _x, int _y, TileType _type)
    {
        x = _x;
        y = _y;
        tileType = _type;
    }
}
