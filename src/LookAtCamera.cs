/*
 * Turns this object every frame to face the camera found at Start.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Camera _mainCamera;

    private void Start()
    {
        _mainCamera = Camera.main;
    }

    private void Update()
    {
        // Skips rotation when no main camera existed at Start.
        if (_mainCamera != null)
        {
            transform.LookAt(_mainCamera.transform);
        }
    }
}
