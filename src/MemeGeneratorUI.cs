/*
 * Shows a caption popup after a run, with a random top and bottom caption pair over the current
 * shark, the player's score and one star per rank point, and lets the player page through captions
 * or share the result to Facebook. Sharing logs out and requests a new login. The login callback
 * subscribed in Awake then captures the area inside screenShotBounds, uploads it as a PNG to the
 * Graph API, and reports the outcome through shareCompleteUI. postingToFacebook blocks a second
 * share while one is running and is cleared on each failure path and after the upload finishes.
 * shareCompleteUI must be assigned before a login result arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.UI;
using Resource;

using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;

public class MemeGeneratorUI : BasePopupUI
{
    [SerializeField] private Animator myAnimator;

    [SerializeField] private Text topText;
    [SerializeField] private Text bottomText;

    [SerializeField] private Text scoreText;
    [SerializeField] private RectTransform screenShotBounds;

    [SerializeField] private GameObject[] stars;
    [SerializeField] private GameObject[] sharkImages;

    /// <summary>
    /// Caption pairs; textA fills the top text and textB the bottom.
    /// </summary>
    [SerializeField] private StringPair[] memes;

    [HideInInspector] public ShareCompleteUI shareCompleteUI = null;

    private int memeIndex;

    // Facebook
    private CameraUtilities cameraUtilities;
    private bool postingToFacebook;
    /// <summary>
    /// Permissions requested by the login in PostToFacebook.
    /// </summary>
    private List<string> facebookPermissions = new List<string>() { "publish_actions" };

    /// <summary>
    /// Last index picked by NextMeme; -1 means none has been picked yet.
    /// </summary>
    int prevIndex = -1;

    [Serializable]
    private class StringPair
    {
        public string textA;
        public string textB;
    }


    private void Awake()
    {
        cameraUtilities = Camera.main.GetComponent<CameraUtilities>();
        // VerifyFacebookLogin then runs for every login result FacebookManager reports, not only
        // for logins started here.
        FacebookManager.Instance.OnLoginFinish += VerifyFacebookLogin;
    }

    protected override void Open(bool aInstantly = false)
    {
        if (Active)
            return;

        // The int overload of Random.Range excludes the upper bound, so this yields 0 to
        // memes.Length - 1.
        memeIndex = UnityEngine.Random.Range(0, memes.Length);
        for (int i = 0; i < sharkImages.Length; i++)
            sharkImages[i].SetActive(false);
        // CurrentSharkIndex has to be a valid index into sharkImages.
        sharkImages[GameManager.Instance.CurrentSharkIndex].SetActive(true);

        SetMeme();

        scoreText.text = PlayManager.Instance.PlayerController.Score.ToString();

        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(false);
        // Rank must not exceed stars.Length. For example, Rank 2 turns on stars[0] and stars[1].
        for (int i = 0; i < PlayManager.Instance.Rank; i++)
            stars[i].SetActive(true);

        // Stays set until ReenablePauseScreen clears it.
        PlayManager.Instance.ignorePauseScreen = true;

        base.Open(aInstantly);
    }

    protected override void Close(bool aInstantly = false)
    {
        base.Close(aInstantly);
    }

    public void ReenablePauseScreen()
    {
        AudioManager.Instance.PlaySoundEffectOneShot("swsd_pop_close_sfx");
        PlayManager.Instance.ignorePauseScreen = false;
    }

    public override void OnReset()
    {
        Close();
    }

    public void NextMeme()
    {
        // Draws again until the index differs from the previous NextMeme pick.
        do
        {
            memeIndex = UnityEngine.Random.Range(0, memes.Length);
        }
        while (memeIndex == prevIndex);

        prevIndex = memeIndex;

        AudioManager.Instance.PlaySoundEffectOneShot("swsd_arrow_sfx");
        SetMeme();
    }

    public void PreviousMeme()
    {
        // Wraps backwards. With 5 memes, index 0 becomes 4.
        memeIndex--;
        if (memeIndex < 0)
            memeIndex = memes.Length - 1;

        AudioManager.Instance.PlaySoundEffectOneShot("swsd_arrow_sfx");
        SetMeme();
    }

    private void SetMeme()
    {
        topText.text = memes[memeIndex].textA.ToUpper();
        bottomText.text = memes[memeIndex].textB.ToUpper();
    }

    public void PostToFacebook()
    {
        if (postingToFacebook)
            return;

        // Logging out first makes the following Login start a new session that asks for
        // facebookPermissions.
        FB.LogOut();
        postingToFacebook = true;

        FacebookManager.Instance.Login(false, facebookPermissions.ToArray());
    }
    private void VerifyFacebookLogin(ILoginResult result)
    {
        Scene scene = SceneManager.GetActiveScene();
        // Login results in the TestLeaderboards scene are ignored.
        if (scene == SceneManager.GetSceneByName("TestLeaderboards"))
            return;

        shareCompleteUI.memeUI = this;
        // Both failure branches show the fail message, release postingToFacebook and play the lock
        // sound.
        if (result.Error != null)
        {
			Debug.Log("Error 1: " + result.Error.ToString());

			shareCompleteUI.transform.SetAsLastSibling();
            shareCompleteUI.gameObject.SetActive(true);
            shareCompleteUI.SetSuccessful(false);
            shareCompleteUI.Activate(false);
            postingToFacebook = false;
            AudioManager.Instance.PlaySoundEffectOneShot("swsd_level_lock_sfx");
            return;
        }
        else if (result.AccessToken == null)
        {
            Debug.Log("Error 2");
			shareCompleteUI.transform.SetAsLastSibling();
            shareCompleteUI.gameObject.SetActive(true);
            shareCompleteUI.SetSuccessful(false);
            shareCompleteUI.Activate(false);
            postingToFacebook = false;
            AudioManager.Instance.PlaySoundEffectOneShot("swsd_level_lock_sfx");
            return;
        }

        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so [1] is top-left and [3] is bottom-right.
        Vector3[] corners = new Vector3[4];
        screenShotBounds.GetWorldCorners(corners);
        Vector3 topLeft = Camera.main.WorldToScreenPoint(corners[1]);
        Vector3 botRight = Camera.main.WorldToScreenPoint(corners[3]);

        float width = botRight.x - topLeft.x;
        // Screen y grows upward. For example, topLeft (100, 500) and botRight (400, 200) give
        // width 300 and height 300.
        float height = topLeft.y - botRight.y;

        // FinishedScreenShot receives the captured bytes and continues the upload.
        cameraUtilities.TakeScreenshot((int)topLeft.x, (int)topLeft.y, (int)width, (int)height,
            FinishedScreenShot);

        Close();
    }

    void FinishedScreenShot(byte[] aData)
    {
        Debug.Log("Sending screenshot...");
        WWWForm wwwForm = new WWWForm();
        // The file name is built from a fixed prefix plus the current local time text.
        wwwForm.AddBinaryData("image", aData, "SharkStrikeScore" + DateTime.Now.ToString() + ".png");

        FB.API("me/photos", HttpMethod.POST, FinishedPosting, wwwForm);
    }

    void FinishedPosting(IGraphResult aResult)
    {
		shareCompleteUI.transform.SetAsLastSibling();
        shareCompleteUI.gameObject.SetActive(true);
        // The share result popup appears whether the upload failed or succeeded.
        AudioManager.Instance.PlaySoundEffectOneShot("swsd_meme_sfx");

        if (aResult.Error != null)
        {
			Debug.Log("Error 3: " + aResult.Error.ToString());

			shareCompleteUI.SetSuccessful(false);
        }
        else
        {
            shareCompleteUI.SetSuccessful(true);
            // The analytics event is logged only for a successful upload.
            Analytics.Flurry.Instance.LogEvent("Shared to Facebook");
        }

        shareCompleteUI.Activate(false);
        postingToFacebook = false;
    }
}
