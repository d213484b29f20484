/*
 * Clears the input field whenever the panel is disabled or SendMassege runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TSJYPanel : MonoBehaviour
{
    public InputField mInput;

    void Start()
    {
    }

    void OnDisable()
    {
        mInput.text = "";
    }

    public void SendMassege()
    {
        mInput.text = "";
    }
}
