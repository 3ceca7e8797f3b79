/*
 * Keeps a per-id count of video sessions as a JSON dictionary under a single PersistenceManager
 * key. The data loads lazily on first access, and every set rewrites the whole dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using PaymentsManagerPlugin;

public static class VideoSessionDataController
{
    private const string PP_VIDEO_SESSIONS_DATA = "USER_VIDEO_SESSIONS";

    #region VIDEO SESSIONS DATABASE

    /// <summary>
    /// Replaced wholesale by the deserialized dictionary when a saved value exists.
    /// </summary>
    private static Dictionary<string, int> videoSessionData = new Dictionary<string, int>();
    public static int videoFinishedCount = 0;

    private static bool _loaded = false;

    public static int GetUserVideoSessionCount(string id)
    {
        if (!_loaded)
        {
            LoadVideoSessionsData();
        }

        // Unknown ids read as 0 without being stored.
        if (!videoSessionData.ContainsKey(id))
        {
            Debug.Log("[VideoSessionDataController] Get " + id + " - " + 0);
            return 0;
        }

        Debug.Log("[VideoSessionDataController] Get " + id + " - " + videoSessionData[id].ToString());
        return videoSessionData[id];
    }

    public static void SetUserVideoSessionCount(string id, int value)
    {
        if (!_loaded)
        {
            LoadVideoSessionsData();
        }

        Debug.Log("[VideoSessionDataController] Save " + id + " - " + value.ToString());

        videoSessionData[id] = value;
        SaveVideoSessionsData();
    }

    /// <summary>
    /// Reads and then writes, so a missing id counts as 0. For example, a stored 3 plus 2 saves 5.
    /// </summary>
    public static void AddUserVideoSessionCount(string id, int value)
    {
         if (!_loaded)
        {
            LoadVideoSessionsData();
        }

        int currentVideoSessionCount = GetUserVideoSessionCount(id);

        SetUserVideoSessionCount(id, currentVideoSessionCount + value);
    }

    private static void LoadVideoSessionsData()
    {
        if (PersistenceManager.ExistKey(PP_VIDEO_SESSIONS_DATA))
        {
            string videosSessionString = PersistenceManager.GetString(PP_VIDEO_SESSIONS_DATA);
            videoSessionData = JsonMapper.ToObject<Dictionary<string, int>>(videosSessionString);
        }

        // Marked loaded even when no key exists, so the empty dictionary is used and the first
        // save creates the key.
        _loaded = true;
    }

    private static void SaveVideoSessionsData()
    {
        if (videoSessionData == null)
            return;

        string str = JsonMapper.ToJson(videoSessionData);
        PersistenceManager.SaveString(PP_VIDEO_SESSIONS_DATA, str);
    }

    #endregion
}
