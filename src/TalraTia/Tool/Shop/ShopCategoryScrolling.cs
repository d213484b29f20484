/*
 * Syncs the shop's category bar with the current page. OnPageChanged moves a selection marker to
 * the category's position, highlights its label and sets which arrows work. The click handlers do
 * not touch the bar; they ask the shop view's scroll rect to change page.
 */
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

namespace TalraTia.Tool.Shop
{
	public class ShopCategoryScrolling : SingletonMB<ShopCategoryScrolling>
	{
		public RectTransform CategorySelection;
		public List<RectTransform> CategoryPositions;
		public List<TextMeshProUGUI> CategoryTexts;
		public Color InactiveTextColor;

		public Button RightButton;
		public Button LeftButton;

		private Tween _moveTween;

		/// <summary>
		/// Stored as passed in, not clamped, so the arrows step from the requested index.
		/// </summary>
		private int _currentIndex;

		public void OnPageChanged(int categoryIndex, bool instant)
		{
			_currentIndex = categoryIndex;

			// An old move is stopped so it does not keep pulling the marker toward a stale target.
			if (_moveTween != null && _moveTween.active)
				_moveTween.Kill();

			// Only the top is clamped: with four positions, index 5 becomes 3, which disables the
			// right arrow.
			var clampedIndex = Mathf.Min(CategoryPositions.Count-1, categoryIndex);
			if(instant)
				CategorySelection.transform.position = CategoryPositions[clampedIndex].transform.position;
			else
				_moveTween = CategorySelection.transform.DOPath(new []{CategoryPositions[clampedIndex].transform.position}, 0.2f, PathType.Linear, PathMode.Full3D);

			RightButton.interactable = clampedIndex < CategoryPositions.Count-1;
			LeftButton.interactable = clampedIndex != 0;

			for (int j = 0; j < CategoryTexts.Count; j++)
			{
				CategoryTexts[j].color = j == clampedIndex ? Color.white : InactiveTextColor;
			}
		}

		public void OnLeftArrowClicked()
		{
			ShopView.Instance.scrollRect.ChangePage(_currentIndex-1, false);
		}

		public void OnRightArrowClicked()
		{
			ShopView.Instance.scrollRect.ChangePage(_currentIndex+1, false);
		}

		public void OnCategoryClicked(int index)
		{
			ShopView.Instance.scrollRect.ChangePage(index, false);
		}
	}
}
