/*
 * Holds a player's saved progress and settings, and is read and written through Unity
 * serialization. At runtime, level and shark records live in dictionaries. OnBeforeSerialize
 * copies these into the serialized lists, and OnAfterDeserialize rebuilds the dictionaries from
 * those lists. Rewards wait in pendingRewards until ClaimReward removes them, and one-time rewards
 * are also kept in obtainedRewards to block repeats. Login, daily completion and playtime are
 * derived from the system clock and Time.realtimeSinceStartup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Resource;
using Resource.Plugins;
using Resource.Data;
using Resource.Rewards;
using DalreLia.Runner;

[Serializable]
public class UserData : Resource.IFile, ISerializationCallbackReceiver {
  // ---- Accessors -----------
  public string FileName {
    get {
      return fileName;
    }
  }
  public bool FormatAsJson {
    get {
      return formatAsJson;
    }
  }
  public int SharkPoints {
    get {
      return sharkPoints;
    }
    set {
      sharkPoints = value;
    }
  }
  public int Clams {
    get {
      return clams;
    }
    set {
      clams = value;
    }
  }
  public float MusicVolume {
    get {
      return musicVolume;
    }
    set {
      musicVolume = value;
    }
  }
  public float SoundEffectsVolume {
    get {
      return soundEffectsVolume;
    }
    set {
      soundEffectsVolume = value;
    }
  }
  public AdStatus AdStatus {
    get {
      return adStatus;
    }
    set {
      adStatus = value;
    }
  }
  public Service LinkedService {
    get {
      return linkedService;
    }
    set {
      linkedService = value;
    }
  }
  /// <summary>
  /// Both None and Device count as not linked; any other Service value counts as a cloud link.
  /// </summary>
  public bool IsLinkedToCloudService {
    get {
      return linkedService != Service.None && linkedService != Service.Device;
    }
  }
  public bool DailyCompletedToday {
    get {
      // -1 means the daily reward was never claimed; ClaimReward stores the day of the year, such
      // as 45 for the 14th of February.
      if (lastDayCompletedDaily == -1) {
        return false;
      }
      return DateTime.Now.DayOfYear == lastDayCompletedDaily;
    }
  }
  public bool HasSeenAgeGate {
    get {
      return hasSeenAgeGate;
    }
    set {
      hasSeenAgeGate = value;
    }
  }
  public bool IsOfAge {
    get {
      return isOfAge;
    }
    set {
      isOfAge = value;
    }
  }
  public bool HasBeatenArctic {
    get {
      return hasBeatenArctic;
    }
    set {
      hasBeatenArctic = value;
    }
  }

  public bool HasBeatenTropics {
    get {
      return hasBeatenTropics;
    }
    set {
      hasBeatenTropics = value;
    }
  }

  public bool HasBeatenRuins {
    get {
      return hasBeatenRuins;
    }
    set {
      hasBeatenRuins = value;
    }
  }

  public bool HasSeenEndMsg {
    get {
      return hasSeenEndMsg;
    }
    set {
      hasSeenEndMsg = value;
    }
  }

  public int LoginCount {
    get {
      return loginCount;
    }
  }
  public long LastLogin {
    get {
      return lastLogin;
    }
  }
  public bool LoggedInToday {
    get {
      // -1 means no login has been tracked yet; TrackLogin replaces it with the current time.
      if (lastLogin == -1) {
        return false;
      }
      // lastLogin is stored as a Windows file time, so it must be read back through FromFileTime.
      return DateTime.Now.Date == DateTime.FromFileTime(lastLogin).Date;
    }
  }
  public List<RewardInfo> ObtainedRewards {
    get {
      return obtainedRewards;
    }
  }
  public List<RewardInfo> PendingRewards {
    get {
      return pendingRewards;
    }
  }
  public List<UserLevelData> LevelData {
    get {
      return levelData;
    }
  }
  public RegistrationStatus NotificationsStatus {
    get {
      return notificationsStatus;
    }
    set {
      notificationsStatus = value;
    }
  }
  public float Playtime {
    get {
      return playtime;
    }
  }
  public long LastClaimedDailyRewardDate {
    get {
      return lastClaimedDailyRewardDate;
    }
    set {
      lastClaimedDailyRewardDate = value;
    }
  }
  public bool HasUpgraded {
    get {
      return hasUpgraded;
    }
    set {
      hasUpgraded = value;
    }
  }
  public bool HasPushedAboutUpgrade {
    get {
      return hasPushedAboutUpgrade;
    }
    set {
      hasPushedAboutUpgrade = value;
    }
  }

  // ---- Serializable Properties -----------
  [SerializeField]
  private int sharkPoints;
  [SerializeField]
  private int clams;
  [SerializeField]
  private float musicVolume = 1f;
  [SerializeField]
  private float soundEffectsVolume = 1f;
  [SerializeField]
  private int lastDayCompletedDaily = -1;
  [SerializeField]
  private List<UserLevelData> levelData;
  [SerializeField]
  private List<UserSharkData> sharkData;
  [SerializeField]
  private List<RewardInfo> obtainedRewards;
  [SerializeField]
  private List<RewardInfo> pendingRewards;
  [SerializeField]
  private List<string> redeemedCodes;
  [SerializeField]
  private List<string> watchedCinematics;
  [SerializeField]
  private Service linkedService;
  [SerializeField]
  private Resource.AdStatus adStatus;
  /// <summary>
  /// Holds DateTime.ToFileTime output, a count of 100-nanosecond ticks, not a day number.
  /// </summary>
  [SerializeField]
  long lastLogin = -1;
  [SerializeField]
  int loginCount;
  [SerializeField]
  bool isOfAge;
  [SerializeField]
  bool hasSeenAgeGate;
  [SerializeField]
  RegistrationStatus notificationsStatus;
  [SerializeField]
  private float playtime;
  /// <summary>
  /// Stays -1 until something assigns it through LastClaimedDailyRewardDate; nothing in this class
  /// writes it.
  /// </summary>
  [SerializeField]
  long lastClaimedDailyRewardDate = -1;
  [SerializeField]
  bool hasBeatenArctic;
  [SerializeField]
  bool hasBeatenTropics;
  [SerializeField]
  bool hasBeatenRuins;
  [SerializeField]
  bool hasSeenEndMsg;
  [SerializeField]
  bool hasUpgraded;
  [SerializeField]
  bool hasPushedAboutUpgrade;

  // ---- Data Fields -----------

  private Dictionary<string, UserLevelData> levelDataMap;
  private Dictionary<string, UserSharkData> sharkDataMap;
  /// <summary>
  /// The login count cycles from 1 to this value and back to 1; see TrackLogin.
  /// </summary>
  private const int MaxLogins = 7;
  private const string fileName = "/UserData.gls";
  private const bool formatAsJson = true;
  /// <summary>
  /// This field is private and lacks SerializeField, so it is not saved; it holds the
  /// realtimeSinceStartup reading from the last serialization.
  /// </summary>
  private float sessionPlaytime;

  // ---- Basic Methods -----------
  public UserData(int aSharkPoints = 0, int aClams = 0, float aMusicVolume = 1f, float aSoundVolume = 1f, AdStatus aAdStatus = AdStatus.Enabled, Service aLinkedService = Service.None, RegistrationStatus aNotificationStatus = RegistrationStatus.None, long aLastLogin = -1, int aLoginCount = 0, bool aHasSeenAgeGate = false, bool aIsOfAge = false, List<RewardInfo> aObtainedRewards = null, List<RewardInfo> aPendingRewards = null, List<string> aWatchedCinematics = null, List<string> aRedeemedCodes = null) {
    // The constructor leaves the serialized levelData and sharkData lists unset; they are first
    // filled by OnBeforeSerialize. Non-null list arguments are stored by reference, so this object
    // shares entries with the caller's lists.
    sharkPoints = aSharkPoints;
    clams = aClams;
    musicVolume = aMusicVolume;
    soundEffectsVolume = aSoundVolume;
    adStatus = aAdStatus;
    linkedService = aLinkedService;
    notificationsStatus = aNotificationStatus;
    lastLogin = aLastLogin;
    loginCount = aLoginCount;
    hasSeenAgeGate = aHasSeenAgeGate;
    isOfAge = aIsOfAge;

    levelDataMap = new Dictionary<string, UserLevelData>();
    sharkDataMap = new Dictionary<string, UserSharkData>();
    obtainedRewards = aObtainedRewards != null ? aObtainedRewards : new List<RewardInfo>();
    pendingRewards = aPendingRewards != null ? aPendingRewards : new List<RewardInfo>();
    watchedCinematics = aWatchedCinematics != null ? aWatchedCinematics : new List<string>();
    redeemedCodes = aRedeemedCodes != null ? aRedeemedCodes : new List<string>();
  }

  /// <summary>
  /// A missing record is created using the level's UnlockedByDefault. Setting Rank moves the old
  /// rank into PreviousRank. BossDefeated can only change from false to true, so a later call with
  /// false keeps a recorded win.
  /// </summary>
  public void UpdateLevelRank(LevelData aLevelData, int aRank, bool aBossDefeated = false) {
    if (!levelDataMap.TryGetValue(aLevelData.ID, out UserLevelData lUserLeveLData)) {
      levelDataMap[aLevelData.ID] = new UserLevelData(aLevelData.ID, aLevelData.UnlockedByDefault);
    }

    levelDataMap[aLevelData.ID].Rank = aRank;

    if (!levelDataMap[aLevelData.ID].BossDefeated) {
      levelDataMap[aLevelData.ID].BossDefeated = aBossDefeated;
    }
  }

  /// <summary>
  /// Skips IDs already stored, so the list holds each cinematic once.
  /// </summary>
  public void UpdateCinematic(string aCinematicID) {
    if (!watchedCinematics.Contains(aCinematicID)) {
      watchedCinematics.Add(aCinematicID);
    }
  }

  public bool WasCinematicViewed(string aCinematicID) {
    return watchedCinematics.Contains(aCinematicID);
  }

  /// <summary>
  /// Lookups have a side effect: an unknown ID gets a locked record with rank -1 that will be
  /// saved. The first overload to create a record decides its start, so a record made here ignores
  /// a later UnlockedByDefault.
  /// </summary>
  public UserLevelData GetLevelData(string aID) {
    if (!levelDataMap.TryGetValue(aID, out UserLevelData lUserLevelData)) {
      lUserLevelData = new UserLevelData(aID);
      levelDataMap[aID] = lUserLevelData;
    }

    return lUserLevelData;
  }

  public UserLevelData GetLevelData(LevelData aLevelData) {
    if (!levelDataMap.TryGetValue(aLevelData.ID, out UserLevelData lUserLevelData)) {
      lUserLevelData = new UserLevelData(aLevelData.ID, aLevelData.UnlockedByDefault);
      levelDataMap[aLevelData.ID] = lUserLevelData;
    }

    return lUserLevelData;
  }

  /// <summary>
  /// Creates the record if needed, then copies the level from the SharkData.
  /// </summary>
  public void UpdateSharkData(SharkData aSharkData) {
    if (!sharkDataMap.TryGetValue(aSharkData.ID, out UserSharkData lUserShardData)) {
      sharkDataMap[aSharkData.ID] = new UserSharkData(aSharkData.ID);
    }

    sharkDataMap[aSharkData.ID].Update(aSharkData);
  }

  /// <summary>
  /// aStartingLevel applies only when the record is created; an existing record keeps its level.
  /// </summary>
  public UserSharkData GetSharkData(string aID, int aStartingLevel = -1) {
    if (!sharkDataMap.TryGetValue(aID, out UserSharkData lUserSharkData)) {
      lUserSharkData = new UserSharkData(aID, aStartingLevel);
      sharkDataMap[aID] = lUserSharkData;
    }

    return lUserSharkData;
  }

  /// <summary>
  /// The lists are rebuilt on each save in the maps' enumeration order.
  /// </summary>
  public void OnBeforeSerialize() {
    if (levelDataMap != null) {
      levelData = new List<UserLevelData>();

      foreach (var lLevelData in levelDataMap.Values) {
        levelData.Add(lLevelData);
      }
    }

    if (sharkDataMap != null) {
      sharkData = new List<UserSharkData>();

      foreach (var lSharkData in sharkDataMap.Values) {
        sharkData.Add(lSharkData);
      }
    }

    // Only the time since the last save is added. Example: saves at 30 s and 100 s of real time
    // add 30 and then 70, for 100 in all.
    var lPreviousSessionLength = this.sessionPlaytime;
    sessionPlaytime = Time.realtimeSinceStartup;
    playtime += sessionPlaytime - lPreviousSessionLength;
  }

  /// <summary>
  /// The dictionaries are rebuilt from the loaded lists; if two entries share an ID, the later one
  /// wins. Initialize makes each level's PreviousRank equal its loaded rank.
  /// </summary>
  public void OnAfterDeserialize() {
    levelDataMap = new Dictionary<string, UserLevelData>();

    foreach (var lLevelData in levelData) {
      lLevelData.Initialize();
      levelDataMap[lLevelData.ID] = lLevelData;
    }

    sharkDataMap = new Dictionary<string, UserSharkData>();

    foreach (var lSharkData in sharkData) {
      sharkDataMap[lSharkData.ID] = lSharkData;
    }
  }

  /// <summary>
  /// The Contains check uses RewardInfo's own equality. A one-time reward added twice is pending
  /// only once, because the first call records it as obtained. Other rewards can be pending any
  /// number of times.
  /// </summary>
  public void AddPendingReward(RewardInfo aRewardInfo, bool aOneTimeReward = false) {
    // If we have obtain the reward already return
    if (obtainedRewards.Contains(aRewardInfo)) {
      return;
    }

    if (aOneTimeReward) {
      obtainedRewards.Add(aRewardInfo);
    }

    pendingRewards.Add(aRewardInfo);
  }

  /// <summary>
  /// Only the first pending entry whose RewardID matches is removed; with no match, nothing
  /// changes. Claiming Daily also marks today as completed and logs an analytics event.
  /// </summary>
  public void ClaimReward(Reward aReward) {
    if (pendingRewards.Count > 0) {
      int lListIndex = pendingRewards.FindIndex(r => r.RewardID == aReward.ID);
      if (lListIndex >= 0) {
        if (pendingRewards[lListIndex].RewardID == "Daily") {
          lastDayCompletedDaily = DateTime.Now.DayOfYear;
          AnalyticsManager.Instance.LogEvent("Collected Daily Reward");
        }
        pendingRewards.RemoveAt(lListIndex);
      }
    }
  }

  /// <summary>
  /// For each pending reward, one obtained entry with the same RewardID is dropped, so cleared
  /// one-time rewards can be granted again.
  /// </summary>
  public void ClearPendingRewards() {
    foreach (RewardInfo reward in pendingRewards) {
      int index = obtainedRewards.FindIndex(r => r.RewardID == reward.RewardID);
      if (index >= 0)
        obtainedRewards.RemoveAt(index);
    }

    pendingRewards.Clear();
  }

  public bool WasCodeRedeemed(string aCode) {
    return redeemedCodes.Contains(aCode);
  }

  /// <summary>
  /// The code is added without a duplicate check, so the same code can be stored twice unless
  /// WasCodeRedeemed is checked first.
  /// </summary>
  public void RedeemCode(string aCode) {
    redeemedCodes.Add(aCode);
  }

  public void TrackLogin() {
    lastLogin = DateTime.Now.ToFileTime();
    Debug.Log(lastLogin);
    // Counts run 1 to 7 and then wrap: a call at 7 resets to 0 and increments to 1, so the value
    // never passes MaxLogins.
    if (loginCount == MaxLogins) {
      loginCount = 0;
    }

    loginCount++;
  }
}
