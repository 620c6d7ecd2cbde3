/*
 * Keeps one current cinematic, chosen by ID from a serialized list. Each list entry is
 * instantiated only once, and the copy is cached under its ID. Play, skip and pause calls are
 * forwarded to the current copy. The class also drives a fade overlay and relays play and finish
 * notifications to subscribers. Load must succeed before Play, Skip or Pause do anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.UI;

public class CinematicManager : FiniteSingleton<CinematicManager>
{
	public delegate void OnPlayEvent();
	public delegate void OnFinishEvent();

	[SerializeField] Cinematic[] cinematics;
	[SerializeField] FadeElement overlay;
	[SerializeField] Button skipButton;

	Dictionary<string,Cinematic> cinematicsMap = new Dictionary<string, Cinematic>();

	Cinematic loadedCinematic;

	public OnPlayEvent OnPlay;
	public OnFinishEvent OnFinish;

	public bool Load(string aCinematicID)
	{
		// On a cache hit the copy already instantiated is reused, so loading the same ID twice
		// never creates a second instance.
		if(cinematicsMap.TryGetValue(aCinematicID, out loadedCinematic))
		{
			return true;
		}

		// When no entry matches, Array.Find returns null and loadedCinematic becomes null, so a
		// failed Load also drops the cinematic that was loaded before and later Play calls do
		// nothing.
		loadedCinematic = Array.Find(cinematics, (c) => { return c.ID == aCinematicID; });
		if(loadedCinematic != null)
		{
			// The clone, not the serialized entry, is stored and played, so the list entries
			// themselves are never played directly.
			loadedCinematic = Instantiate(loadedCinematic);
			cinematicsMap[aCinematicID] = loadedCinematic;
			return true;
		}

		return false;
	}
	
	public void Play()
	{
		if(loadedCinematic != null)
			loadedCinematic.Play();
	}

	public void Skip()
	{
		if(loadedCinematic != null && loadedCinematic.IsPlaying)
			loadedCinematic.Skip();
	}

	public void Pause(bool aPause)
	{
		if(loadedCinematic != null && loadedCinematic.IsPlaying)
			loadedCinematic.Pause(aPause);
	}

	public void FadeOverlay(bool aFadeIn, float aRate = 1f, Action aCompleteAction = null)
	{
		if(aFadeIn)
			overlay.FadeIn(aRate, aCompleteAction);
		else
			overlay.FadeOut(aRate, aCompleteAction);
	}

	public void DisplayOverlay(bool aDisplay)
	{
		// Sets the overlay at once with no fade: 1 when shown and 0 when hidden.
		if(aDisplay)
		{
			overlay.FadeInstantly(1f);
		}
		else
		{
			overlay.FadeInstantly(0f);
		}
	}

	public void TriggerOnPlay()
	{
		// A delegate with no subscribers is null, so the check prevents a NullReferenceException.
		if(OnPlay != null)
		{
			OnPlay();
		}
	}

	public void TriggerOnFinish()
	{
		if(OnFinish != null)
		{
			OnFinish();
		}
	}
}
