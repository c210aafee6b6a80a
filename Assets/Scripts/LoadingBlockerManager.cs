/*
 * Shows and hides a text overlay through the attached tweener's Enter and Exit transitions,
 * optionally with an action button that appears at once or after a delay. A forced display refuses
 * any new ShowBlock until HideBlock, UnBlockForce or the button clears the flag. Each new show
 * aborts a pending delayed button reveal.
 */
using System;
using garvoVo.Logic.Base;
using UnityEngine;
using UnityEngine.UI;

/// <Summary>This class implements a central interface for blocking user inputs</Summary>
public class LoadingBlockerManager : zfMonoBehaviourSingleton<LoadingBlockerManager>
{
	public Text TextField;
	private zfUGUITweener tweener;
	private Action buttonAction;
	public Button ActionButton;
	public Text ActionButtonText;
	private bool forceStayOnTop;
	/// <summary>
	/// Pending delayed reveal of the action button, kept so that a later show can abort it.
	/// </summary>
	private Run thread;

	protected override void Awake ()
	{
		tweener = GetComponent<zfUGUITweener>();
		base.Awake();
	}

	/// <Summary>Hide Blocker</Summary>
	public void HideBlock()
	{
		forceStayOnTop = false;
		tweener.StartTransition("Exit");
	}

	/// <Summary>Show Blocker without EscapeButton</Summary>
	public void ShowBlock(string text)
	{
		if (forceStayOnTop)
		{
			Debug.LogError("Cannot show LoadingBlock, because " + TextField.text + " is set to forceStayOnTop");
			return;
		}
		if (thread != null)
		{
			thread.Abort();
			thread = null;
		}

		TextField.text = text;
		ActionButton.gameObject.SetActive(false);
		tweener.StartTransition("Enter");
	}
	/// <Summary>Show Blocker with EscapeButton after (delay) seconds.</Summary>
	public void ShowBlock(string text, string buttontext, Action buttonAction, float delay = 0f, bool forceTop = false)
	{
		if (forceStayOnTop)
		{
			Debug.LogError("Cannot show LoadingBlock, because " + TextField.text + " is set to forceStayOnTop");
			return;
		}

		if (thread != null)
		{
			thread.Abort();
			thread = null;
		}
		forceStayOnTop = forceTop;
		
		TextField.text = text;
		ActionButtonText.text = buttontext;
		// The wrapper clears the force flag before the caller's action runs, so that action can
		// show a new blocker.
		this.buttonAction = () =>
		{
			forceStayOnTop = false;
			buttonAction();
		};
		// Zero delay shows the button at once; any other value, e.g. 2, hides it and reveals it
		// after that many seconds.
		if (delay == 0f)
		{
			ActionButton.gameObject.SetActive(true);
		}
		else
		{
			ActionButton.gameObject.SetActive(false);
			thread = Run.After(delay, () => ActionButton.gameObject.SetActive(true));
		}
		
		tweener.StartTransition("Enter");
	}

	public void ButtonClicked()
	{
		tweener.StartTransition("Exit");
		buttonAction();
	}

	public void UnBlockForce()
	{
		forceStayOnTop = false;
	}
}
