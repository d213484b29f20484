/*
 * OpenTX activates the assigned panel object; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TXButton : MonoBehaviour
{
    public GameObject mPanel;

    public void OpenTX()
    {
        mPanel.SetActive(true);
    }

    void Start()
    {
    }

    void Update()
    {

    }
}
