/*
 * Extension methods on NGUI types for button enable modes, once-only click handlers, show and hide
 * tween directions, raising a button's click from code, copying anchors and refilling popup
 * options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
	/// <summary>
	/// Provides some extensions for the default NGUI API
	/// </summary>
	public static class NguiExtensions
	{
		/// <summary>
		/// EnableButton and DisableButton both activate the GameObject first; DeactivateGameObject
		/// only hides it and leaves the button state unchanged.
		/// </summary>
		public static void Set(this UIButton uiButton, ButtonEnableMode enableMode)
		{
			switch(enableMode)
			{
			case ButtonEnableMode.EnableButton: 
				uiButton.gameObject.SetActive(true); 
				uiButton.SetEnabled(true); 
				return; 
			case ButtonEnableMode.DisableButton: 
				uiButton.gameObject.SetActive(true); 
				uiButton.SetEnabled(false);  
				return; 
			case ButtonEnableMode.DeactivateGameObject: 
				uiButton.gameObject.SetActive(false);  
				return; 
			default: return; 
			}
		}

		public static void AddOnceToOnClick(this UIButton uiButton, EventDelegate action)
		{
			// Adds only when no equal EventDelegate is present, so repeated calls leave one entry.
			if (!uiButton.onClick.Contains(action))
			{
				uiButton.onClick.Add(action);
			}
		}

		public static void RemoveAllFromOnClick(this UIButton uiButton, EventDelegate action)
		{
			// Loops until Contains fails, so duplicates are all removed.
			while (uiButton.onClick.Contains(action))
			{
				uiButton.onClick.Remove(action);
			}
		}


		public static void SetEnabled(this UIButton button, bool isEnabled)
		{
			// The collider is switched with the state, so a button shown as Disabled also has its
			// collider off.
			if (isEnabled)
			{
				button.state = UIButtonColor.State.Normal;
				button.collider.enabled = true;
			}
			else
			{
				button.state = UIButtonColor.State.Disabled;
				button.collider.enabled = false;
			}
		}

		public static void CopyAnchors(this UIRect to, UIRect from)
		{
			to.topAnchor 	= from.topAnchor;
			to.bottomAnchor = from.bottomAnchor;
			to.leftAnchor 	= from.leftAnchor;
			to.rightAnchor 	= from.rightAnchor;
		}

		public static void TweenShow(this IEnumerable<UITweener> tweeners, bool forwardShows)
		{
			foreach (UITweener tweener in tweeners)
			{
				tweener.TweenShow(forwardShows);
			}
		}

		public static void TweenHide(this IEnumerable<UITweener> tweeners, bool forwardShows)
		{
			foreach (UITweener tweener in tweeners)
			{
				tweener.TweenHide(forwardShows);
			}
		}

		public static void TweenShow(this UITweener tweener, bool forwardShows)
		{
			// forwardShows says whether forward play shows the element; TweenHide plays the
			// opposite way, so with false TweenShow plays in reverse.
			if (forwardShows)
			{
				tweener.PlayForward();
			}
			else
			{
				tweener.PlayReverse();
			}
		}

		public static void TweenHide(this UITweener tweener, bool forwardShows)
		{
			if (forwardShows)
			{
				tweener.PlayReverse();
			}
			else
			{
				tweener.PlayForward();
			}
		}

		public static void InvokeOnClick(this UIButton button)
		{
			// UIButton.current points at this button while the handlers run, so handlers reading
			// it see the button, and it is cleared afterwards.
			UIButton.current = button;
			EventDelegate.Execute(button.onClick);
			UIButton.current = null;
		}

		public static void SetOptions(this UIPopupList uiPopupList, IEnumerable<string> options)
		{
			uiPopupList.Clear();
			foreach (string anOption in options)
			{
				uiPopupList.AddItem(anOption);
			}
			// After refilling, the value is the first item, or an empty string when options was
			// empty.
			uiPopupList.value = (uiPopupList.items.Count > 0) ? uiPopupList.items[0] : string.Empty; 
		}
	}
}
