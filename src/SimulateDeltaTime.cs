/*
 * Steps the attached particle system by real elapsed time every frame, so it keeps animating
 * whatever Time.timeScale is.
 */
using UnityEngine;

public class SimulateDeltaTime : MonoBehaviour
{
    private float lastTime;
    private ParticleSystem ps;

    void Awake()
    {
        ps =  GetComponent<ParticleSystem>();
    }
    
    void OnEnable()
    {
        // Resetting here keeps the time spent disabled out of the first step.
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - lastTime;

        ps.Simulate(deltaTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
