/*
 * Stores per-level progress for saving. A rank of -1 means locked, and any rank from 0 up means
 * unlocked. The Rank setter keeps the prior value in previousRank, which is not saved, so
 * Initialize sets it back to the current rank after loading. SetHighscore only raises the stored
 * best and reports a new best to HighscoreManager.
 */
using UnityEngine;
using System;

[Serializable]
public class UserLevelData {
  // ---- Accessors -----------
  public string ID {
    get {
      return id;
    }
  }
  public int Rank {
    get {
      return rank;
    }
    set {
      // Example: setting Rank from 2 to 3 leaves PreviousRank at 2, so the old and new values can
      // be compared.
      previousRank = rank;
      rank = value;
    }
  }

  public int Highscore {
    get {
      return highscore;
    }
  }
  public int PreviousRank {
    get {
      return previousRank;
    }
  }
  public bool Unlocked {
    get {
      return rank >= 0;
    }
  }

  public bool BossDefeated {
    get {
      return bossDefeated;
    }
    set {
      bossDefeated = value;
    }
  }

  // ---- Serializable Properties -----------
  [SerializeField]
  private string id;
  [SerializeField]
  private bool bossDefeated;
  [SerializeField]
  private int highscore;
  [SerializeField]
  private int rank = -1;

  // ---- Data Fields -----------
  private int previousRank = -1;

  // ---- Basic Methods -----------
  public UserLevelData(string aID, bool aUnlockedByDefault = false) {
    id = aID;
    if (aUnlockedByDefault) {
      rank = 0;
    }
  }

  public void Initialize() {
    previousRank = rank;
  }

  public void SetHighscore(int aValue) {
    // A score equal to the best does not count as new.
    if(aValue > highscore) {
        highscore = aValue;
        Debug.Log("New Highscore on " + id + " - " + highscore);
        HighscoreManager.instance.UpdateScore(this);
    } else {
        Debug.Log("You did not beat your previous score of " + highscore + " on " + id);
    }
  }
}
