/*
 * Labels a level-pack header with its inclusive range, such as "21 - 40".
 */
using TMPro;
using UnityEngine;

public class LevelSelectorTextSeparator : MonoBehaviour
{
    public TextMeshProUGUI LevelText;

    public void Setup(int min, int max)
    {
        LevelText.text = $"{min} - {max}";
    }
}
