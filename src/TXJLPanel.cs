/*
 * Shows the first entry of HongbaoData.tixianRecords in the first item slot, refilled each time
 * the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TXJLPanel: MonoBehaviour {

    public GameObject[] ItemArray;

	void Start () {
		
	}

    void OnEnable()
    {
        ItemArray[0].SetActive(true);
        SetData(ItemArray[0]);
    }

    void SetData(GameObject go)
    {
        // With no records the slot just activated is hidden again; otherwise children 0, 1 and 2
        // must hold Text components for date, amount and description.
        if (HongbaoData.tixianRecords.Count <= 0) {
            ItemArray[0].SetActive(false);
            return;
        }

        go.transform.GetChild(0).GetComponent<Text>().text = HongbaoData.tixianRecords[0].date;
        go.transform.GetChild(1).GetComponent<Text>().text = HongbaoData.tixianRecords[0].amount;
        go.transform.GetChild(2).GetComponent<Text>().text = HongbaoData.tixianRecords[0].desc;
    }

	void Update () {
		
	}
}
