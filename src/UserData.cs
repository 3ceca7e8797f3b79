/*
 * Defines the JSON-serialized save record: app version, first run date, point balance, per-scene
 * pending points and unlocked hall of fame object ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class PendingPoints {
    public string sceneId;
    public int points;
}

[System.Serializable]
public class UserData {

    public string version = string.Empty;
    public CustomDate firstExecutionDate;

    public int points;
    public List<PendingPoints> pendingPoints = new List<PendingPoints>();

    public List<string> hallOfFameUnblockedObjects = new List<string>();
    public bool allHallOfFameObjectsPurchased;

    /// <summary>
    /// A new record starts with AppDefinitions.INIT_USER_POINTS and the current local time as its
    /// first execution date.
    /// </summary>
    public UserData() {
        points = AppDefinitions.INIT_USER_POINTS;
        firstExecutionDate = DateUtils.DateTime2CustomDate(System.DateTime.Now);
    }
}
