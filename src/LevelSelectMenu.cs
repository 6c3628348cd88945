using UnityEngine;
using UnityEngine.UI;
using Rewired;

/// <summary>
/// This empty Menu subclass adds no behaviour of its own.
/// </summary>
public class LevelSelectMenu : Menu
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
