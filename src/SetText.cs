/*
 * On Awake, writes AndroidText into the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour
{
    public string iOSText = "Open Leaderboard";
    public string AndroidText = "Open Leaderboard";

    void Awake()
    {
        GetComponent<Text>().text = AndroidText;
    }



}
