using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// An amount of money, read from PlayerPrefs (under saveKey) when the asset loads and written back
    /// when a change asks to save; SetValue always saves.
    /// </summary>
    public class Currency : ScriptableObject
    {
        [SerializeField] private string saveKey = "Currency";

        [System.NonSerialized] public double currentAmount;

        private void OnEnable()
        {
            currentAmount = PlayerPrefs.GetFloat(saveKey, 0f);
        }

        public void Add(double amount, bool save)
        {
            currentAmount += amount;
            if (save)
            {
                PlayerPrefs.SetFloat(saveKey, (float)currentAmount);
            }
        }

        public void SetValue(double value)
        {
            currentAmount = value;
            PlayerPrefs.SetFloat(saveKey, (float)currentAmount);
        }
    }
}
