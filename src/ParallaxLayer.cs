/*
 * Moves its rows opposite to the camera's x movement, scaled by layerMoveSpeed. It keeps a running
 * offset, and each time that offset passes one tileWidth in either direction, every row wraps a
 * tile from one end to the other and the offset is pulled back by one width.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
    public float layerMoveSpeed;
    public float tileWidth;
    private float currentOffset;
    public ParallaxRow[] parallaxRows;

    // Start is called before the first frame update
    void Start()
    {
        currentOffset = 0f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdatePosition(float xDiff)
    {
        foreach(ParallaxRow row in parallaxRows)
        {
            row.transform.position -= new Vector3(xDiff * layerMoveSpeed, 0f, 0f);
        }
        currentOffset -= xDiff * layerMoveSpeed;

        // For example, with tileWidth 10 and speed 0.5, a camera move of 24 to the right takes the
        // offset to -12; each row wraps its leftmost tile and the offset becomes -2. Only one wrap
        // happens per call.
        if(currentOffset < -tileWidth)
        {
            foreach(ParallaxRow child in parallaxRows)
            {
                child.ShiftRight(tileWidth);
            }
            currentOffset += tileWidth;
        }
        else if(currentOffset > tileWidth)
        {
            foreach (ParallaxRow child in parallaxRows)
            {
                child.ShiftLeft(tileWidth);
            }
            currentOffset -= tileWidth;
        }
    }

    public void SwitchDimension(bool toLight) {
        foreach(ParallaxRow row in parallaxRows) {
            row.SwitchDimension(toLight);
        }
    }

    public void SwitchDimensionImmediately(bool toLight) {
        foreach(ParallaxRow row in parallaxRows) {
            row.SwitchDimensionImmediately(toLight);
        }
    }
}
