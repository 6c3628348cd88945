/*
 * Declares a hat shop menu type that adds nothing to Menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class C_HatShopMenu : Menu
{

}
