/*
 * Owns the single UserData record. It loads the record lazily from PersistenceManager as JSON on
 * first access and writes it back after each change. Every accessor first calls GetUserData while
 * read is false, so callers may use any method before Start runs. Adding points clamps the
 * balance, reports the amount to AnalyticsManager, saves, and refreshes the attached
 * UserDataViewController; subtracting only saves and refreshes. Pending points are kept per scene
 * id, and a debug OnGUI panel can add points or wipe data while _active is true.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;
using System;
using System.Collections.Generic;

public class UserDataController : CustomMono {

    /// <summary>
    /// Null until GetUserData runs; after that it holds either the deserialized record or a fresh
    /// one.
    /// </summary>
    public UserData userData;

    [Debug]
    public UserDataViewController userDataView;

    /// <summary>
    /// Set once the record has been loaded or created. Nothing in this class resets it, so storage
    /// is read at most once unless the flag is set back to false.
    /// </summary>
    [Debug]
    public bool read = false;

    void Start() {
        GetUserData();

        // Clearing _active hides the OnGUI debug buttons; they show only if something sets the
        // flag back to true.
        _active = false;
        CheckHallOfFamePurchasedObejcts();
    }

    /// <summary>
    /// Assigning the view also shows the current balance at once; the view's first SetPoints call
    /// shows the number without animating.
    /// </summary>
    public void SetUserDataView(UserDataViewController userDataView) {
        this.userDataView = userDataView;
        UpdateUserPointsView();
    }

    public int GetUserPoints() {
        if(!read) {
            GetUserData();
        }
        return userData.points;
    }

    /// <summary>
    /// Example: if MAX_USER_POINTS were 9999, a balance of 9500 plus 1000 would be stored as 9999,
    /// while analytics would still record 1000.
    /// </summary>
    public void AddUserPoints(int points) {
        if(!read) {
            GetUserData();
        }
        userData.points += points;

        if(userData.points > AppDefinitions.MAX_USER_POINTS) {
            userData.points = AppDefinitions.MAX_USER_POINTS;
        }

        AnalyticsManager.GetInstance().TrackEarnPoints(points);

        SaveUserData();
        UpdateUserPointsView();
    }

    /// <summary>
    /// Unlike AddUserPoints, this neither clamps the balance nor reports to analytics.
    /// </summary>
    public void SubstractUserPoints(int points) {
        if(!read) {
            GetUserData();
        }
        userData.points -= points;
        SaveUserData();
        UpdateUserPointsView();
    }

    public string GetUserVersion() {
        if(!read) {
            GetUserData();
        }
        return userData.version;
    }

    public void SetUserVersion(string v) {
        if(!read) {
            GetUserData();
        }
        userData.version = v;
        SaveUserData();
    }

    /// <summary>
    /// The date is stored as a CustomDate and is converted back through DateUtils on each call.
    /// </summary>
    public DateTime GetUserFirstExecutionDate() {
        if(!read) {
            GetUserData();
        }
        return DateUtils.CustomDate2DateTime(userData.firstExecutionDate);
    }

    public void SetUserFirstExecutionDate(DateTime date) {
        if(!read) {
            GetUserData();
        }
        userData.firstExecutionDate = DateUtils.DateTime2CustomDate(date);
        SaveUserData();
    }

    /// <summary>
    /// Linear scan by scene id using ordinal string equality, so ids must match exactly, including
    /// case.
    /// </summary>
    public bool ExistsPendingPoints(string sceneId) {
        if(!read) {
            GetUserData();
        }

        for(int i = 0; i < userData.pendingPoints.Count; i++) {
            if(userData.pendingPoints[i].sceneId == sceneId) {
                return true;
            }
        }
        return false;
    }

    PendingPoints _GetPendingPointsInstance(string sceneId) {
        if(!read) {
            GetUserData();
        }

        for(int i = 0; i < userData.pendingPoints.Count; i++) {
            if(userData.pendingPoints[i].sceneId == sceneId) {
                return userData.pendingPoints[i];
            }
        }
        return null;
    }

    int _GetPendingPointsIndex(string sceneId) {
        if(!read) {
            GetUserData();
        }
        for(int i = 0; i < userData.pendingPoints.Count; i++) {
            if(userData.pendingPoints[i].sceneId == sceneId) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns 0 both for a missing scene and for an entry that holds 0.
    /// </summary>
    public int GetUserPendingPoints(string sceneId) {
        if(!read) {
            GetUserData();
        }
        for(int i = 0; i < userData.pendingPoints.Count; i++) {
            if(userData.pendingPoints[i].sceneId == sceneId) {
                return userData.pendingPoints[i].points;
            }
        }
        return 0;
    }

    /// <summary>
    /// Acts only when the scene has no entry yet. In that case _GetPendingPointsInstance always
    /// returns null, so a new entry with exactly these points is appended and saved. A call for a
    /// scene that already has an entry changes nothing, which keeps one entry per scene id.
    /// </summary>
    public void AddUserPendingPoints(string sceneId, int points) {
        if(!read) {
            GetUserData();
        }

        if(!ExistsPendingPoints(sceneId)) {
            PendingPoints pendingPoints = _GetPendingPointsInstance(sceneId);
            if(pendingPoints == null) {
                pendingPoints = new PendingPoints();
                pendingPoints.sceneId = sceneId;
                userData.pendingPoints.Add(pendingPoints);
            }
            pendingPoints.points += points;

            SaveUserData();
        }
    }

    /// <summary>
    /// Reads the scene's reward from the GameConfigManager reached through the GameManager
    /// singleton. Nothing is added once every hall of fame object is purchased. Analytics hears of
    /// the amount only when a new entry is actually added.
    /// </summary>
    public void AddUserPendingPoints(string sceneId) {
        if(!read) {
            GetUserData();
        }

        if(!ExistsPendingPoints(sceneId)) {
            if(!userData.allHallOfFameObjectsPurchased) {
                int pendingPoints = (SingletonGameObject<GameManager>.Instance.GameConfigManager as GameConfigManager).GetSceneRewardPoints(sceneId);

                AddUserPendingPoints(sceneId, pendingPoints);

                AnalyticsManager.GetInstance().TrackAddPendingPoints(pendingPoints);
            }       
        }
    }

    public void RemoveUserPendingPoints(string sceneId) {
        // _GetPendingPointsIndex loads the record if needed, so userData is set before RemoveAt;
        // nothing is saved when the scene has no entry.
        int index = _GetPendingPointsIndex(sceneId);
        if(index >= 0) {
            userData.pendingPoints.RemoveAt(index);
            SaveUserData();
        }
    }

    public void UpdateUserPointsView() {
        // With no view attached yet, point changes update only the stored value.
        if(userDataView == null) {
            Debug.LogWarning("[UserDataController] userDataView == NULL");
            return;
        }
        userDataView.SetPoints(GetUserPoints());
    }

    /// <summary>
    /// Returns the live list, so a caller's changes alter the record but are stored only on the
    /// next SaveUserData.
    /// </summary>
    public List<string> GetUserHallOfFameUnblockObjects() {
        if(!read) {
            GetUserData();
        }
        return userData.hallOfFameUnblockedObjects;
    }

    public void AddUserHallOfFameUnblockObject(string objectId) {
        if(!read) {
            GetUserData();
        }
        // Duplicate ids are ignored and do not trigger a save.
        if(!userData.hallOfFameUnblockedObjects.Contains(objectId)) {
            userData.hallOfFameUnblockedObjects.Add(objectId);
            SaveUserData();
        }
    }

    public void CheckHallOfFamePurchasedObejcts() {
        if(!read) {
            GetUserData();
        }

        // Only ever sets the flag, when the count equals NUMBER_OF_HALLOFFAMES_OBJECTS. It does
        // not save, so the flag reaches storage with the next save.
        if(userData.hallOfFameUnblockedObjects.Count == AppDefinitions.NUMBER_OF_HALLOFFAMES_OBJECTS) {
            userData.allHallOfFameObjectsPurchased = true;
        }
    }

    /// <summary>
    /// Checks storage directly without loading, so it reports whether a record has ever been saved,
    /// not whether one is in memory.
    /// </summary>
    public bool ExistUserData() {
        return PersistenceManager.ExistKey(AppPersistence.USER_DATA);
    }

    public void GetUserData() {
        if(!read) {
            if(PersistenceManager.ExistKey(AppPersistence.USER_DATA)) {
                Debug.Log("[UserDataController] UserData exists!!");
                string str = PersistenceManager.GetString(AppPersistence.USER_DATA);
                userData = LitJson.JsonMapper.ToObject<UserData>(str);

            } else {
                // This new record exists only in memory until some setter calls SaveUserData.
                userData = new UserData();

                Debug.Log(string.Format("[UserDataController ]UserData doesn't exist!! Initializing..."));
            }

            read = true;
        }
    }

    public void SaveUserData() {
        if(userData == null) {
            Debug.LogWarning("[UserDataController] userData == NULL");
        } else {
            // Serializes the whole record with LitJson, then PlayerPrefs.Save flushes to disk
            // right away.
            string str = LitJson.JsonMapper.ToJson(userData);
            PersistenceManager.SaveString(AppPersistence.USER_DATA, str);
            PlayerPrefs.Save();
        }
    }

    void OnGUI() {

        if(_active) {

            // The buttons sit in a row along the top, each one sixth of the screen wide and one
            // twelfth high, starting from the second slot.
            float width = Screen.width / 6;
            float height = Screen.height / 12;

            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = 60;
            style.fontStyle = FontStyle.BoldAndItalic;

            if(GUI.Button(new Rect(width * 1, 0, width, height), new GUIContent("Add Points"))) {
                AddUserPoints(1000);
            }

            if(GUI.Button(new Rect(width * 2, 0, width, height), new GUIContent("Add Pending Points"))) {
                // The loaded scene's name serves as the scene id.
                AddUserPendingPoints(Application.loadedLevelName);
            }

            if(GUI.Button(new Rect(width * 3, 0, width, height), new GUIContent("Delete User Info"))) {
                // Wipes points and both lists and saves. Version, first execution date and the
                // purchased flag stay as they are, and the view is not refreshed.
                userData.points = 0;
                userData.pendingPoints.Clear();
                userData.hallOfFameUnblockedObjects.Clear();
                SaveUserData();
            }
            
        }
    }
}
