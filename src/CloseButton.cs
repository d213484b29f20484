using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour
{
    private Button mCloseButton;
    int num = 3;
    List<GameObject> numList = new List<GameObject>(3);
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
        numList.Clear();
        for(int i=0;i< mCloseButton.transform.childCount; i++)
        {
            numList.Add(mCloseButton.transform.GetChild(i).gameObject);
        }

        mCloseButton.GetComponent<Image>().enabled = false;
        mCloseButton.interactable = false;
        num = 3;
        InvokeRepeating("SetCloseNum", 0f,1);
    }

    void SetCloseNum()
    {

        for (int i = 0; i < numList.Count; i++)
        {
            numList[i].SetActive(false);
        }
        if(num<=0)
        {
            CancelInvoke("SetCloseNum");
            mCloseButton.GetComponent<Image>().enabled = true;
            mCloseButton.interactable = true;
            return;
        }


        numList[num-1].SetActive(true);
        num--;
    }

}
