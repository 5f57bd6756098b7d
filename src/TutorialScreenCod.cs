/*
 * Pairs each TutorialKind value with one scene object and turns these objects on or off so that at
 * most one of them is active. HasTutorialKind reports whether the object for a kind has been
 * assigned. SetTutorialKind first hides all twelve objects with NGUITools.SetActive, then shows
 * the one that matches the requested kind. Callers can check a kind with HasTutorialKind before
 * they show it.
 */
using System;
using UnityEngine;

public class TutorialScreenCod : TutorialScreen
{
	/// <summary>
	/// Each of the twelve fields is the display object for one TutorialKind; a field left null
	/// makes HasTutorialKind return false for that kind.
	/// </summary>
	public GameObject Match3Vertical;

	public GameObject Match3Horizontal;

	public GameObject LineCandyHorizontalCreate;

	public GameObject LineCandyVerticalCreate;

	public GameObject LineCandyHorizontalActivate;

	public GameObject LineCandyVerticalActivate;

	public GameObject MegaCandyCreate;

	public GameObject MegaCandyActivate;

	public GameObject FantikGCreate;

	public GameObject FantikTCreate;

	public GameObject FantikActivate;

	/// <summary>
	/// Selected by TutorialKind.JellyDestroy, the only kind that maps to this field.
	/// </summary>
	public GameObject JellyDestroyHorizontal;

	public TutorialScreenCod()
	{
	}

	/// <summary>
	/// Answers by testing whether the field bound to the kind is non-null. For example,
	/// JellyDestroy gives true only when JellyDestroyHorizontal is assigned.
	/// </summary>
	public override bool HasTutorialKind(TutorialKind tutorialKind)
	{
		switch (tutorialKind)
		{
			case TutorialKind.None:
			{
				// None has no object, so it falls through to the final false, as does any kind
				// without a case.
				break;
			}
			case TutorialKind.Match3Vertical:
			{
				return Match3Vertical != null;
			}
			case TutorialKind.Match3Horizontal:
			{
				return Match3Horizontal != null;
			}
			case TutorialKind.LineCandyHorizontalCreate:
			{
				return LineCandyHorizontalCreate != null;
			}
			case TutorialKind.LineCandyVerticalCreate:
			{
				return LineCandyVerticalCreate != null;
			}
			case TutorialKind.LineCandyVerticalActivate:
			{
				return LineCandyVerticalActivate != null;
			}
			case TutorialKind.LineCandyHorizontalActivate:
			{
				return LineCandyHorizontalActivate != null;
			}
			case TutorialKind.MegaCandyCreate:
			{
				return MegaCandyCreate != null;
			}
			case TutorialKind.MegaCandyActivate:
			{
				return MegaCandyActivate != null;
			}
			case TutorialKind.FantikGCreate:
			{
				return FantikGCreate != null;
			}
			case TutorialKind.FantikTCreate:
			{
				return FantikTCreate != null;
			}
			case TutorialKind.FantikActivate:
			{
				return FantikActivate != null;
			}
			case TutorialKind.JellyDestroy:
			{
				return JellyDestroyHorizontal != null;
			}
		}
		return false;
	}

	/// <summary>
	/// Makes the object for the given kind the only one of the twelve that is active.
	/// </summary>
	public override void SetTutorialKind(TutorialKind tutorialKind)
	{
		// All objects are hidden first so a switch between kinds never leaves the previous object
		// showing; for None, this all-hidden state is the final result.
		NGUITools.SetActive(Match3Vertical, false);
		NGUITools.SetActive(Match3Horizontal, false);
		NGUITools.SetActive(LineCandyHorizontalCreate, false);
		NGUITools.SetActive(LineCandyVerticalCreate, false);
		NGUITools.SetActive(LineCandyHorizontalActivate, false);
		NGUITools.SetActive(LineCandyVerticalActivate, false);
		NGUITools.SetActive(MegaCandyCreate, false);
		NGUITools.SetActive(MegaCandyActivate, false);
		NGUITools.SetActive(FantikGCreate, false);
		NGUITools.SetActive(FantikTCreate, false);
		NGUITools.SetActive(FantikActivate, false);
		NGUITools.SetActive(JellyDestroyHorizontal, false);
		switch (tutorialKind)
		{
			case TutorialKind.None:
			{
				break;
			}
			case TutorialKind.Match3Vertical:
			{
				NGUITools.SetActive(Match3Vertical, true);
				break;
			}
			case TutorialKind.Match3Horizontal:
			{
				NGUITools.SetActive(Match3Horizontal, true);
				break;
			}
			case TutorialKind.LineCandyHorizontalCreate:
			{
				NGUITools.SetActive(LineCandyHorizontalCreate, true);
				break;
			}
			case TutorialKind.LineCandyVerticalCreate:
			{
				NGUITools.SetActive(LineCandyVerticalCreate, true);
				break;
			}
			case TutorialKind.LineCandyVerticalActivate:
			{
				NGUITools.SetActive(LineCandyVerticalActivate, true);
				break;
			}
			case TutorialKind.LineCandyHorizontalActivate:
			{
				NGUITools.SetActive(LineCandyHorizontalActivate, true);
				break;
			}
			case TutorialKind.MegaCandyCreate:
			{
				NGUITools.SetActive(MegaCandyCreate, true);
				break;
			}
			case TutorialKind.MegaCandyActivate:
			{
				NGUITools.SetActive(MegaCandyActivate, true);
				break;
			}
			case TutorialKind.FantikGCreate:
			{
				NGUITools.SetActive(FantikGCreate, true);
				break;
			}
			case TutorialKind.FantikTCreate:
			{
				NGUITools.SetActive(FantikTCreate, true);
				break;
			}
			case TutorialKind.FantikActivate:
			{
				NGUITools.SetActive(FantikActivate, true);
				break;
			}
			case TutorialKind.JellyDestroy:
			{
				NGUITools.SetActive(JellyDestroyHorizontal, true);
				break;
			}
			// An unknown kind throws here, unlike HasTutorialKind, which answers false, and only
			// after every object has already been hidden.
			default:
			{
				throw new ArgumentOutOfRangeException("tutorialKind");
			}
		}
	}
}
