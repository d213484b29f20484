/*
 * Holds only an inspector-assigned TextMeshProUGUI reference and has no behaviour of its own.
 */
using TalroDor.DrawClimber;
using TMPro;
using UnityEngine;

public class ButtonNoThanksVisibility : MonoBehaviour
{
    public TextMeshProUGUI TextMeshPro;
}
