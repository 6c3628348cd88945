using UnityEngine;

/// <summary>
/// Base of every menu screen. self is the menu's root object, which the menu hides when it closes.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject self;
}
