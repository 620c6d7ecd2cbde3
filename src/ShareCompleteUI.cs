/*
 * Shows the outcome of a share as either a success message or a fail message. The sharing popup
 * brings it to the front, activates it, sets the outcome with SetSuccessful and then calls
 * Activate. OnReset closes it. The AutoClose coroutine closes it through OnReset after
 * autoCloseDelay seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Resource;
using Analytics;

public class ShareCompleteUI : BasePopupUI
{
    [SerializeField] private Animator myAnimator;
    [SerializeField] private GameObject successMessage;
    [SerializeField] private GameObject failMessage;

    /// <summary>
    /// Set by MemeGeneratorUI before it shows this popup.
    /// </summary>
    [HideInInspector] public MemeGeneratorUI memeUI = null;
    [HideInInspector] public ChallengeFriendUI challengeUI = null;

    /// <summary>
    /// Wait in seconds before AutoClose closes the popup.
    /// </summary>
    [SerializeField] private float autoCloseDelay = 2.5f;

    protected override void Open(bool aInstantly = false)
    {
        if (Active)
            return;

        base.Open(aInstantly);
    }

    protected override void Close(bool aInstantly = false)
    {
        base.Close(aInstantly);
    }

    public override void OnReset()
    {
        Close();
    }

    /// <summary>
    /// Exactly one of the two messages is visible afterwards.
    /// </summary>
    public void SetSuccessful(bool aValue)
    {
        if (aValue)
        {
            successMessage.SetActive(true);
            failMessage.SetActive(false);
        }
        else
        {
            successMessage.SetActive(false);
            failMessage.SetActive(true);
        }
    }

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(autoCloseDelay);
        OnReset();
    }
}
