// SKELETON
using System;
using UnityEngine;

public class GlobalTaskQueue : MonoBehaviour
{
    public static void AddTask(DelegateTask task, float delay, string name) => throw new System.NotImplementedException();

    public class DelegateTask
    {
        public DelegateTask(Action action) => throw new System.NotImplementedException();
    }
}
