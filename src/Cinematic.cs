/*
 * Plays one animated cutscene and reports it to CinematicManager. Play sets the Animator's Play
 * trigger once. Animation events then call the fade and audio methods. Skip fades the overlay in
 * over one second and then calls Finish, which ends the cutscene. isPlaying stops Play from
 * restarting a running cutscene and turns the fades and Finish into no-ops once it has ended.
 */
using UnityEngine;
using Resource;

[RequireComponent(typeof(Animator))]
public class Cinematic : MonoBehaviour {
  // ---- Required Accessors -----------
  public string ID {
    get {
      return id;
    }
  }

  // ---- Optional Accessors -----------
  public bool IsPlaying {
    get {
      return isPlaying;
    }
  }

  // ---- Serialize Fields -----------
  [SerializeField]
  private string id;

  // ---- Data Fields -----------
  private Animator animator;
  private bool isPlaying;

  // ---- Built-In Methods -----------
  void Awake() {
    Initialize();
  }

  // ---- Methods -----------
  public void Initialize() {
    animator = GetComponent<Animator>();
  }

  public void Play() {
    if (!isPlaying) {
      isPlaying = true;
      animator.SetTrigger("Play");
      FiniteSingleton<CinematicManager>.Instance.TriggerOnPlay();
    }
  }

  public void Skip() {
    FiniteSingleton<CinematicManager>.Instance.FadeOverlay(true, 1f, Finish);
  }

  public void Pause(bool aPause) {
    // Speed 0 freezes the Animator in place and 1 resumes it; isPlaying is left as it is, so a
    // paused cutscene still counts as playing.
    animator.speed = aPause ? 0 : 1;
  }

  private void Finish() {
    if (isPlaying) {
      FiniteSingleton<CinematicManager>.Instance.TriggerOnFinish();

      // Layer 0 is the base layer; Stop is sent only when its current state lacks the Not Playing
      // tag, so a cutscene already back at rest gets no extra trigger.
      if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Not Playing")) {
        animator.SetTrigger("Stop");
      }

      isPlaying = false;
    }
  }

  // Used by the animation
  public void FadeIn(float aRate) {
    if (isPlaying) {
      FiniteSingleton<CinematicManager>.Instance.FadeOverlay(true, aRate);
    }
  }

  // Used by the animation
  public void FadeOut(float aRate) {
    if (isPlaying) {
      FiniteSingleton<CinematicManager>.Instance.FadeOverlay(false, aRate);
    }
  }

  // Used by the animation
  public void PlayMusic(string aMusicID) {
    AudioManager.Instance.PlayMusic(aMusicID, "BackgroundMusic");
  }

  // Used by the animation
  public void PlaySoundEffect(string aSoundEffectID) {
    AudioManager.Instance.PlaySoundEffectOneShot(aSoundEffectID);
  }
}
