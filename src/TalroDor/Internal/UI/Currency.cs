// SKELETON
using UnityEngine;

namespace TalraTia.Tech.Items
{
    public class Currency : ScriptableObject
    {
        public double currentAmount;

        public void Add(double amount, bool save) => throw new System.NotImplementedException();

        public void SetValue(double value) => throw new System.NotImplementedException();
    }
}
