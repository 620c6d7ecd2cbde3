/*
 * Stores one shark's ID and level for saving, with -1 as the default level. Both Update overloads
 * overwrite the level with the other object's Level, and neither compares the two IDs.
 */
using UnityEngine;
using System;
using DalreLia.Runner;

[Serializable]
public class UserSharkData {
  // ---- Accessors -----------
  public string ID {
    get {
      return id;
    }
  }
  public int Level {
    get {
      return level;
    }
  }

  // ---- Serializable Properties -----------
  [SerializeField]
  private string id;
  [SerializeField]
  private int level = -1;

  // ---- Basic Methods -----------
  public UserSharkData(string aID, int aLevel = -1) {
    id = aID;
    level = aLevel;
  }

  public void Update(UserSharkData aOtherData) {
    level = aOtherData.Level;
  }

  public void Update(SharkData aOtherData) {
    level = aOtherData.Level;
  }
}
