/*
 * On each click of the Button on this object, loads build scene 0 through AASceneManager.
 */
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReloadScene : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        AASceneManager.LoadScene(0);
    }
}
