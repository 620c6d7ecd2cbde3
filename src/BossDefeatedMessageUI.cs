/*
 * Shows the message that fits a defeated boss: the all-clear text once all three areas are beaten,
 * otherwise the text for the boss level just finished. Deactivate fades it out, and DestroyDefeat
 * removes it.
 */
using UnityEngine;

public class BossDefeatedMessageUI : MonoBehaviour
{
    [SerializeField]
    private GameObject arcticText;

    [SerializeField]
    private GameObject tropicsText;

    [SerializeField]
    private GameObject ruinsText;

    [SerializeField]
    private GameObject allClearText;

    public void Activate( string aLevelID )
    {
        // Checked before the level ID, so the all-clear text replaces the area text. The three
        // flags are then cleared so that the next win shows its area message again.
        if( Resource.Singleton<GameManager>.Instance.UserData.HasBeatenArctic &&
            Resource.Singleton<GameManager>.Instance.UserData.HasBeatenTropics &&
            Resource.Singleton<GameManager>.Instance.UserData.HasBeatenRuins )
        {
            allClearText.SetActive( true );
            Resource.Singleton<GameManager>.Instance.UserData.HasBeatenArctic = false;
            Resource.Singleton<GameManager>.Instance.UserData.HasBeatenRuins = false;
            Resource.Singleton<GameManager>.Instance.UserData.HasBeatenTropics = false;
        }
        else if( aLevelID == "Sunken_City_10" )
        {
            ruinsText.SetActive( true );
        }
        else if( aLevelID == "Arctic_10" )
        {
            arcticText.SetActive( true );
        }
        else if( aLevelID == "Tropics_10" )
        {
            tropicsText.SetActive( true );
        }

        // A level ID that matches none of the three still activates the object, with no text
        // enabled.
        gameObject.SetActive( true );
        return;
    }

    public void Deactivate()
    {
        Resource.Singleton<Resource.AudioManager>.Instance.PlaySoundEffectOneShot("swsd_pop_close_sfx");
        GetComponent<Animator>().SetTrigger( "FadeOut" );
    }

    public void DestroyDefeat()
    {
        Destroy( gameObject );
    }
}
