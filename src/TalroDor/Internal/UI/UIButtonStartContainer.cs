/*
 * Start-button container that hides once the game starts or while the upgrade hand tutorial shows,
 * and tells ResizeCrossPromo through PushItemEvent whether it is visible.
 */
using Voodoo.Sauce.Internal.CrossPromo;
using UnityEngine;

namespace TalroDor.Internal.UI
{
	public class UIButtonStartContainer : MonoBehaviour
	{
		[SerializeField]
		GlobalBool isShowingUpgradeHandTuto;

		public GameObject HT;

		bool isStart;

		public void ONUpdate(bool _gameStarted)
		{
			if (_gameStarted)
			{
				gameObject.SetActive(false);
			}
        }

        private void Awake()
        {
            isStart = true;
        }

        private void OnDisable()
        {
            // The first OnDisable after Awake pushes nothing and clears the flag; every later one
            // pushes false.
            if(isStart)
			{
                isStart = false;
                return;
			}

            ResizeCrossPromo.PushItemEvent?.Invoke(false);
        }

        private void OnEnable()
        {
            if (isShowingUpgradeHandTuto.value)
            {
                gameObject.SetActive(false);
                return;
            }

            ResizeCrossPromo.PushItemEvent?.Invoke(true);

        }
    }
}
