/*
 * Reports the inspector-set score to LeaderboardManager on each click of the Button on this
 * object.
 */
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.UI;

public class PostScore : MonoBehaviour
{
    public int score = 10;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        LeaderboardManager.ReportScore(score);
    }
}
