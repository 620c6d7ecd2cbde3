using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Resource;
using Analytics;
using Facebook.Unity;

public class ChallengeFriendUI : BasePopupUI
{
    [System.Serializable]
    class StringPair
    {
        public string textA;
        public string textB;
    }

    public static ChallengeFriendUI instance;

    [SerializeField]
    Animator myAnimator;
    [SerializeField]
    Text topText;
    [SerializeField]
    Text bottomText;
    [SerializeField]
    RectTransform screenShotBounds;
    [SerializeField]
    GameObject[] sharkImages;
    //a struct would be better, but this actually works fine

    [SerializeField]
    StringPair[] higherScoreMemes;

    [SerializeField]
    StringPair[] lowerScoreMemes;

    int memeIndex;

    [HideInInspector]
    public ShareCompleteUI shareCompleteUI;

    [Header("Player Data")]

    [SerializeField]
    Text playerScoreText;
    [SerializeField]
    Text playerNameText;

    [Header("Friend Data")]

    [SerializeField]
    Text friendScoreText;
    [SerializeField]
    Text friendNameText;
    [SerializeField]
    Image friendImage;

    CameraUtilities cameraUtilities;

    bool postingToFacebook;

    List<string> facebookPermissions = new List<string>{"publish_actions"};
    int prevIndex = -1;

    PositionData playerData;
    PositionData friendData;

    bool isPlayerScoreHigher;

    void Awake(){
        instance = this;
        Initialize();
        cameraUtilities = Camera.main.GetComponent<CameraUtilities>();
    }

    public void SetData(PositionData aPlayerData, PositionData aFriendData, bool aInstantly = false){
        playerData = aPlayerData;
        friendData = aFriendData;
        Open(aInstantly);
    }

    protected override void Open (bool aInstantly = false)
    {
        #if UNITY_ANDROID
        Resource.Singleton<FacebookManager>.Instance.OnLoginFinish -= VerifyFacebookLogin;
        Resource.Singleton<FacebookManager>.Instance.OnLoginFinish += VerifyFacebookLogin;
        #endif

        if(Active) return;

        if(playerData.Score > friendData.Score){
            isPlayerScoreHigher = true;
        }else{
            isPlayerScoreHigher = false;
        }

        if(isPlayerScoreHigher){
            memeIndex = Random.Range(0,higherScoreMemes.Length);
        }else{
            memeIndex = Random.Range(0,lowerScoreMemes.Length);
        }

        for (int i = 0; i < sharkImages.Length; i++) {
            sharkImages[i].SetActive(false);
        }

        sharkImages[Resource.Singleton<GameManager>.Instance.CurrentSharkIndex].SetActive(true);

        SetMeme();

        playerScoreText.text = playerData.Score.ToString();
        playerNameText.text = playerData.Name;

        friendScoreText.text = friendData.Score.ToString();
        friendNameText.text = friendData.Name;

        if(FiniteSingleton<PlayManager>.Instance != null)
            FiniteSingleton<PlayManager>.Instance.ignorePauseScreen = true;

        base.Open (aInstantly);
    }

    protected override void Close (bool aInstantly = false)
    {
        #if UNITY_ANDROID
        Resource.Singleton<FacebookManager>.Instance.OnLoginFinish -= VerifyFacebookLogin;
        #endif

        base.Close (aInstantly);
    }

    public void ReenablePauseScreen(){
        Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_close_sfx");
        FiniteSingleton<PlayManager>.Instance.ignorePauseScreen = false;
    }

    public override void OnReset ()
    {
        Close(false);
    }

    public void NextMeme(){
        if(isPlayerScoreHigher){
            do {
                memeIndex = Random.Range(0,higherScoreMemes.Length);
            }while(memeIndex == prevIndex && higherScoreMemes.Length > 1);
        }else{
            do {
                memeIndex = Random.Range(0,lowerScoreMemes.Length);
            }while(memeIndex == prevIndex && lowerScoreMemes.Length > 1);
        }

        prevIndex = memeIndex;
        Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_arrow_sfx");
        SetMeme();
    }

    public void PreviousMeme(){
        memeIndex--;
        if(memeIndex < 0){
            if(isPlayerScoreHigher)
                memeIndex = higherScoreMemes.Length - 1;
            else
                memeIndex = lowerScoreMemes.Length - 1;
        }
        Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_arrow_sfx");
        SetMeme();
    }

    void SetMeme(){
        if(isPlayerScoreHigher)
        {
            topText.text = higherScoreMemes[memeIndex].textA.ToUpper();
            bottomText.text = higherScoreMemes[memeIndex].textB.ToUpper();
        }else{
            topText.text = lowerScoreMemes[memeIndex].textA.ToUpper();
            bottomText.text = lowerScoreMemes[memeIndex].textB.ToUpper();
        }
    }

    public void PostToFacebook(){
        #if UNITY_ANDROID
        if(postingToFacebook) return;
        postingToFacebook = true;

        Resource.Singleton<FacebookManager>.Instance.Login(false, facebookPermissions.ToArray());
        #endif
    }

    #if UNITY_ANDROID
    void VerifyFacebookLogin(ILoginResult result){
        shareCompleteUI.challengeUI = this;
        if(result.Error != null){
            Debug.Log("Error 1: " + result.Error);
            shareCompleteUI.transform.SetAsLastSibling();
            shareCompleteUI.gameObject.SetActive(true);
            shareCompleteUI.SetSuccessful(false);
            shareCompleteUI.Activate(false);
            postingToFacebook = false;
            Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_level_lock_sfx");
            return;
        }else if(result.AccessToken == null){
            Debug.Log("Error 2");
            shareCompleteUI.transform.SetAsLastSibling();
            shareCompleteUI.gameObject.SetActive(true);
            shareCompleteUI.SetSuccessful(false);
            shareCompleteUI.Activate(false);
            postingToFacebook = false;
            Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_level_lock_sfx");
            return;
        }else{
            Vector3[] corners = new Vector3[4];
            screenShotBounds.GetWorldCorners(corners);

            Vector3 topLeft = Camera.main.WorldToScreenPoint(corners[1]);
            Vector3 bottomRight = Camera.main.WorldToScreenPoint(corners[3]);

            int width = (int)(bottomRight.x - topLeft.x);
            int height = (int)(topLeft.y - bottomRight.y);
            cameraUtilities.TakeScreenshot((int)topLeft.x, (int)topLeft.y, width, height, FinishedScreenShot);
            Close(false);
        }
    }

    void FinishedScreenShot(byte[] aData){
        Debug.Log("Sending screenshot...");
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", aData,"SharkStrikeScore" + System.DateTime.Now.ToString() + ".png");
        FB.API("me/photos", HttpMethod.POST, FinishedPosting, wwwForm);
    }

    void FinishedPosting(IGraphResult aResult){
        shareCompleteUI.transform.SetAsLastSibling();
        shareCompleteUI.gameObject.SetActive(true);
        Resource.Singleton<AudioManager>.Instance.PlaySoundEffectOneShot("swsd_meme_sfx");
        if(aResult.Error != null){
            Debug.Log("Error 3: " + aResult.Error);
            shareCompleteUI.SetSuccessful(false);
        }else{
            shareCompleteUI.SetSuccessful(true);
            Analytics.MonoSingleton<Flurry>.Instance.LogEvent("Shared to Facebook");
        }
        shareCompleteUI.Activate(false);
        postingToFacebook = false;
    }
    #endif
}
