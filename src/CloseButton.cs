/*
 * Locks a button behind a three-second countdown. ShowClose collects the button's children as
 * digit images, hides and disables the button, and schedules SetCloseNum every second starting
 * now. Each tick shows one digit, and the tick that finds zero stops the schedule and restores the
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour
{
    private Button mCloseButton;
    int countdown = 3;
    List<GameObject> countdownDigits = new List<GameObject>(3);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ShowClose()
    {
        mCloseButton = this.GetComponent<Button>();
        countdownDigits.Clear();
        for(int i=0;i< mCloseButton.transform.childCount; i++)
        {
            countdownDigits.Add(mCloseButton.transform.GetChild(i).gameObject);
        }

        mCloseButton.GetComponent<Image>().enabled = false;
        mCloseButton.interactable = false;
        countdown = 3;
        InvokeRepeating("SetCloseNum", 0f,1);
    }

    void SetCloseNum()
    {

        for (int i = 0; i < countdownDigits.Count; i++)
        {
            countdownDigits[i].SetActive(false);
        }
        if(countdown<=0)
        {
            CancelInvoke("SetCloseNum");
            mCloseButton.GetComponent<Image>().enabled = true;
            mCloseButton.interactable = true;
            return;
        }


        // Ticks at 0, 1 and 2 seconds show children 2, 1 and 0, so the button needs at least three
        // children.
        countdownDigits[countdown-1].SetActive(true);
        countdown--;
    }

}
