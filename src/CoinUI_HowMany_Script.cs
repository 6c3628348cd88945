/*
 * Caches the TextMeshProUGUI on this object as HowManyCoins_Text in Awake; it has no other
 * behaviour.
 */
using UnityEngine;
using TMPro;

public class CoinUI_HowMany_Script : MonoBehaviour
{

    public TextMeshProUGUI HowManyCoins_Text;

    void Awake()
    {
        HowManyCoins_Text = gameObject.GetComponent<TextMeshProUGUI>();
    }

    void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Start()
    {

    }
}
