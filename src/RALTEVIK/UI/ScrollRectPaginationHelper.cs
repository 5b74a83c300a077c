/*
 * Adds timed auto-advance and page dots to a ScrollSnap. Each frame the timer grows, and once it
 * reaches scrollDelay seconds the scroll moves to the next screen. A pointer press restarts the
 * wait. The dot list is kept at one dot per item, with the current page's dot opaque and the
 * others at half alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace RALTEVIK.UI
{
	[RequireComponent(typeof(ScrollSnap))]
	public class ScrollRectPaginationHelper : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField] private float scrollDelay;
		[SerializeField] private bool autoScroll = true;
		private float scrollTimer;
		[SerializeField] private Image dotPrefab;
		[SerializeField] private RectTransform dotsContainer;
		private List<Image> dots = new List<Image>();

		ScrollSnap scrollSnap;

		void Awake()
		{
			scrollSnap = GetComponent<ScrollSnap>();
		}

		void Update()
		{
			// With no pages, the timer, dots and cleanup all pause.
			if (scrollSnap.Pages == 0)
			{
				return;
			}

			if (autoScroll)
			{
				// The timer counts up to scrollDelay, then advances and resets, so a delay of 3
				// moves the screen roughly every 3 seconds plus a frame.
				if (scrollTimer < scrollDelay)
				{
					scrollTimer += Time.deltaTime;
				}
				else
				{
					scrollSnap.NextScreen();
					scrollTimer = 0;
				}
			}

			// Drops dots that have been destroyed; i-- rechecks the entry that shifted into the
			// freed index.
			for (int i = 0; i < dots.Count; i++)
			{
				if (dots[i] == null)
				{
					dots.RemoveAt(i);
					i--;
				}
			}

			// Loops to the larger of the item count and the dot count, so surplus dots are
			// visited. For example, 3 items with 5 dots visits j 0 to 4 and destroys dots 3 and 4.
			for (int i = scrollSnap.ItemsCount > dots.Count ? scrollSnap.ItemsCount : dots.Count, j = 0; j < i; j++)
			{
				if (dots.Count < j + 1)
				{
					dots.Add(Instantiate(dotPrefab, dotsContainer));
				}

				if (j < dots.Count && dots[j] != null)
				{
					dots[j].gameObject.SetActive(true);
					// Only alpha changes, so the prefab's colour is kept.
					dots[j].color =
						scrollSnap.CurrentPage() == j
							? new Color(dots[j].color.r, dots[j].color.g, dots[j].color.b, 1)
							: new Color(dots[j].color.r, dots[j].color.g, dots[j].color.b, 0.5f);
				}

				if (scrollSnap.ItemsCount < j + 1 && dots[j] != null)
				{
					// Destroyed dots stay in the list until the cleanup loop removes them on the
					// next frame.
					Destroy(dots[j].gameObject);
				}
			}
		}

		/// <summary>
		/// A press on the scroll area restarts the auto-scroll wait.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			scrollTimer = 0;
		}
	}
}
