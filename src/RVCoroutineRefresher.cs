/*
 * While enabled, shows or hides RVDock every two seconds according to rewarded-video availability.
 */
using System.Collections;
using UnityEngine;

public class RVCoroutineRefresher : MonoBehaviour
{
    public GameObject RVDock;
    
    private void OnEnable()
    {
        StartCoroutine(RefreshRV());
    }

    public IEnumerator RefreshRV()
    {
        // The loop has no exit; each OnEnable starts a new one.
        while (true)
        {
            RVDock.SetActive(VoodooSauce.IsRewardedVideoAvailable(""));
            yield return new WaitForSeconds(2);
        }
    }
}
