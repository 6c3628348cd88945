/*
 * Each frame, enables every object tagged Floor or Gateway whose collider overlaps this object's
 * BoxCollider2D on both axes, and disables the rest, so only level pieces inside that box stay
 * active.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraRenderer : MonoBehaviour
{
    BoxCollider2D BC;
    //supports whatever objects you want.
    List<GameObject> Floor =  new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        BC = GetComponent<BoxCollider2D>();
        // Filled once in Start, so objects tagged later are never tracked, and tag searches only
        // return objects that are active at that moment.
        Floor.AddRange(GameObject.FindGameObjectsWithTag("Floor"));
        Floor.AddRange(GameObject.FindGameObjectsWithTag("Gateway"));
    }
    private void Update()
    {
        for (int i = 0; i < Floor.Count; i++) {
            if (BC)
            {
                //You could utilize the bounds variable instead of bounds.extends, but it's a bit more math in the long run.
                if (Floor[i].transform.position.x + Floor[i].GetComponent<Collider2D>().bounds.extents.x > BC.transform.position.x - BC.bounds.extents.x)
                {
                    if (Floor[i].transform.position.x - Floor[i].GetComponent<Collider2D>().bounds.extents.x < BC.transform.position.x + BC.bounds.extents.x)
                    {
                        if (Floor[i].transform.position.y + Floor[i].GetComponent<Collider2D>().bounds.extents.y > BC.transform.position.y - BC.bounds.extents.y)
                        {
                            if (Floor[i].transform.position.y - Floor[i].GetComponent<Collider2D>().bounds.extents.y < BC.transform.position.y + BC.bounds.extents.y)
                            {
                                Floor[i].SetActive(true);
                                continue;
                            }
                        }
                    }
                }
                // Reached when any of the four edge tests fails.
                Floor[i].SetActive(false);
            }
            else
            {
                Debug.Log("no Box col");
            }
        }
    }
}
