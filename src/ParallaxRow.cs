/*
 * Holds a row of same-width tiles and wraps them for endless scrolling. It finds the leftmost and
 * rightmost tiles by x position and, when its layer asks, moves one end tile past the other end.
 * Dimension changes are passed to every tile.
 */
using UnityEngine;

public class ParallaxRow : MonoBehaviour
{
    public ParallaxTile[] parallaxTiles = null;
    ParallaxTile rightMostTile = null;
    ParallaxTile leftMostTile = null;

    // Start is called before the first frame update
    void Start()
    {
        GetRightMostTile();
        GetLeftMostTile();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GetRightMostTile()
    {
        // The strict comparison keeps the first tile found when two tiles share an x position.
        float rightPosition = float.MinValue;
        foreach(ParallaxTile tile in parallaxTiles)
        {
            if (tile.transform.position.x > rightPosition)
            {
                rightMostTile = tile;
                rightPosition = tile.transform.position.x;
            }
        }
    }

    private void GetLeftMostTile()
    {
        float leftPosition = float.MaxValue;
        foreach (ParallaxTile tile in parallaxTiles)
        {
            if (tile.transform.position.x < leftPosition)
            {
                leftMostTile = tile;
                leftPosition = tile.transform.position.x;
            }
        }
    }

    public void SwitchDimension(bool toLight) {
        foreach(ParallaxTile tile in parallaxTiles) {
            tile.SwitchDimension(toLight);
        }
    }

    public void SwitchDimensionImmediately(bool toLight) {
        foreach(ParallaxTile tile in parallaxTiles) {
            tile.SwitchDimensionImmediately(toLight);
        }
    }

    public void ShiftRight(float tileWidth)
    {
        // Covers a shift requested before Start has found the end tiles.
        if (!leftMostTile)
        {
            GetLeftMostTile();
        }
        
        // Moving the tile by tile count times width lands it one width past the rightmost tile:
        // with tiles at x 0, 10 and 20 and width 10, the tile at 0 goes to 30 and the tile at 10
        // becomes leftmost.
        leftMostTile.transform.position += new Vector3(parallaxTiles.GetLength(0) * tileWidth, 0, 0);
        rightMostTile = leftMostTile;
        GetLeftMostTile();
    }

    public void ShiftLeft(float tileWidth)
    {
        if (!rightMostTile)
        {
            GetRightMostTile();
        }
        rightMostTile.transform.position -= new Vector3(parallaxTiles.GetLength(0) * tileWidth, 0, 0);
        leftMostTile = rightMostTile;
        GetRightMostTile();
    }
}
