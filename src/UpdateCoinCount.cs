/*
 * Mirrors StaticVariables.iTotalCoins into a Text by polling every frame and rewriting only when
 * the cached value changes; starting at -1 forces the first write.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinCount : MonoBehaviour
{
    public Text _CoinText;

    private int currentCoinVal = -1;

    void OnAwake()
    {
        currentCoinVal = StaticVariables.iTotalCoins;
        _CoinText.text = string.Empty + currentCoinVal;
    }

    void Update()
    {
        if (currentCoinVal != StaticVariables.iTotalCoins)
        {
            currentCoinVal = StaticVariables.iTotalCoins;
            _CoinText.text = string.Empty + currentCoinVal;
        }
    }
}
