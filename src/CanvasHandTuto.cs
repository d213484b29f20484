/*
 * Shows, moves and hides a tutorial finger pointer, and does so only in the editor, because in a
 * player build Awake destroys the object. Awake stores the instance that the static calls use. The
 * world-position overload converts through the main camera to screen coordinates, while the
 * gesture overload uses the touch position directly.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CanvasHandTuto : MonoBehaviour
{
    private static CanvasHandTuto instance;
    public  GameObject fingerTuto;
    void Awake()
    {
        if (Application.isEditor == false)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        instance.fingerTuto.SetActive(false);
    }

    public static void ShowAtPosition(Vector3 worldPosition)
    {
        instance.fingerTuto.SetActive(true);
        instance.fingerTuto.transform.position = Camera.main.WorldToScreenPoint(worldPosition) ;
    }

    public static void ShowAtPosition(Gesture gesture)
    {
        instance.fingerTuto.SetActive(true);
        instance.fingerTuto.transform.position = gesture.position;
    }

    public static void HIDE()
    {
        instance.fingerTuto.SetActive(false);
    }
    
    public void Hide()
    {
        fingerTuto.SetActive(false);
    }
}
