/*
 * Destroys its own GameObject on Awake; its click handler asks LeaderboardManager to show the
 * leaderboard UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
	public class OpenLeaderboard : GridTopLeftElement
	{
		private void Awake()
		{
			Destroy(gameObject);
		}

		public void OnClicked()
		{
			LeaderboardManager.ShowLeaderboardUI();
		}
	}
}
