using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs tasks after a delay (scaled time) on the frame loop, from a kept object made on first use.
/// </summary>
public class GlobalTaskQueue : MonoBehaviour
{
    private static GlobalTaskQueue instance;

    /// <summary>
    /// name only labels the task.
    /// </summary>
    public static void AddTask(DelegateTask task, float delay, string name)
    {
        if (!instance)
        {
            instance = new GameObject(nameof(GlobalTaskQueue)).AddComponent<GlobalTaskQueue>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.StartCoroutine(RunAfter(task, delay));
    }

    private static IEnumerator RunAfter(DelegateTask task, float delay)
    {
        yield return new WaitForSeconds(delay);
        task.Run();
    }

    /// <summary>
    /// A task that calls an action.
    /// </summary>
    public class DelegateTask
    {
        private readonly Action action;

        public DelegateTask(Action action)
        {
            this.action = action;
        }

        public void Run()
        {
            action();
        }
    }
}
