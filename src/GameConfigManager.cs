/*
 * Keeps a GameConfigAsset current: at Start it can load the bundled JSON into the asset, then asks
 * the server for a fresh copy, and the downloaded text is imported into that same asset, which the
 * getters read. Each download callback raises OnGetConfigFromServer, and resuming the app fetches
 * again unless the last successful download came from the server and parseOnResume is off.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class GameConfigManager : GameConfigManagerBase
{
    #region Constants

    private const float MAX_DOWNLOAD_TIME = 10f;

    #endregion

    #region Variables

    public GameConfigAsset localConfig;

    public bool parseOnStart;

    public bool parseOnResume;

    [Debug]
    public float _timeElapsed;

    /// <summary>
    /// Set once Initialize has run, so later calls to it do nothing.
    /// </summary>
    private bool _ready;

    // Para que no parsee cada vez que se reanuda el juego
    private bool _initializedFromServer;

    #endregion

    #region Events

    public delegate void OnGetConfigFromServerDelegate();

    public event OnGetConfigFromServerDelegate OnGetConfigFromServer;

    #endregion

    #region MonoBehaviour

    protected virtual void Start()
    {
        if (localConfig == null)
        {
            Debug.LogWarning("[GameConfigManager] localConfig == NULL");
        }

        Initialize();
    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            // Example: with parseOnResume false and the last load read from the server, the fetch
            // is skipped; if no download has succeeded yet, or the last one was not read from the
            // server, it fetches again.
            if (parseOnResume || !_initializedFromServer)
            {
                GetConfigFromServer();
            }
        }
    }

    #endregion

    #region Methods

    protected virtual void Initialize()
    {
        if (!_ready)
        {
            // The bundled config is imported first so the getters have values before the
            // asynchronous download, which replaces them when it succeeds.
            if (parseOnStart)
            {
                localConfig.ImportFromLocalConfig();
            }

            GetConfigFromServer();
            _ready = true;
        }
    }

    /// <summary>
    /// Petición al servidor.
    /// </summary>
    protected virtual void GetConfigFromServer()
    {
        StartCoroutine("_GetConfigFromServer");
    }

    private IEnumerator _GetConfigFromServer()
    {
        // The download runs as its own coroutine and reports through OnJsonDownloadFinished; this
        // coroutine yields once and does not wait for it.
        StartCoroutine(FileDownloader.DownloadFile(JsonSource.GetServerRootUrl(), JsonSource.GetGameConfigFileName(),
                OnJsonDownloadFinished));

        yield return null;
    }

    private void OnJsonDownloadFinished(bool error, string fileName, string response, bool readedFromServer)
    {
        if (!error)
        {
            localConfig.ImportFromJsonString(response);

            if (readedFromServer)
            {
                _initializedFromServer = true;
            }
            else
            {
                _initializedFromServer = false;
            }
        }

        // Raised on errors too, so subscribers should not assume the config changed.
        if (OnGetConfigFromServer != null)
        {
            OnGetConfigFromServer();
        }
    }

    public int GetSceneRewardPoints(string sceneId)
    {
        if (localConfig == null)
        {
            Debug.LogWarning("[GameConfigManager] localConfig == NULL");
            return 0;
        }

        return localConfig.GetScenePoints(sceneId);
    }

    public int GetObjectPrize(string objectId)
    {
        if (localConfig == null)
        {
            Debug.LogWarning("[GameConfigManager] localConfig == NULL");
            return 0;
        }

        return localConfig.GetObjectPrize(objectId);
    }

    public int GetNumberOfObjectsPerScene(string sceneId)
    {
        if (localConfig == null)
        {
            Debug.LogWarning("[GameConfigManager] localConfig == NULL");
            return 0;
        }

        return localConfig.GetNumberOfObjectsPerScene(sceneId);
    }

    public string GetSceneCustomParam(string sceneId, string paramId)
    {
        return localConfig.GetSceneCustomParam(sceneId, paramId);
    }

    #endregion
}
