/*
 * Places the pan camera at a stored scroll position when the home scene starts. On runs after the
 * first, it looks up the config matching AppPersistence.HOME_SELECTED_SCENE and copies the chosen
 * axes of that transform onto the camera. On the first run, it only records that a run happened.
 */
using UnityEngine;


public class HomePanCameraSetup : MonoBehaviour {
    [System.Serializable]
    public class ScrollPositionConfig {
        public string scene;
        public Transform transform;
    }


    [RedNull]
    public Camera panCamera;
    public bool useX = true, useY, useZ;
    public ScrollPositionConfig[] scrollPositions;


    void Start () {
        Initialize();
    }

    public ScrollPositionConfig GetScrollPositionConfig(string sceneName) {
        ScrollPositionConfig config = null;
        // The loop stops at the first match, so a duplicate scene name uses the earliest entry;
        // with no match it returns null.
        for (int i = 0; i < scrollPositions.Length && config == null; i++) {
            if (scrollPositions[i].scene == sceneName) {
                config = scrollPositions[i];
            }
        }
        return config;
    }

    protected void Initialize() {
        if (PersistenceManager.ExistExecKey(AppPersistence.FIRST_EXECUTION)) {
            RepositionScrollFromConfig();
        }else {
            PersistenceManager.SaveExecBool(AppPersistence.FIRST_EXECUTION,true);
        }
    }

    private void RepositionScrollFromConfig() {
        if (panCamera != null) {
            ScrollPositionConfig scrollConfig = GetScrollPositionConfig(AppPersistence.HOME_SELECTED_SCENE);
            if (scrollConfig == null) {
                Debug.LogWarning(string.Format("[HomePanCameraSetup] No Pan Configuration for {0}", AppPersistence.HOME_SELECTED_SCENE));
                return;
            }
            // Starts from the camera's own position so that axes left off keep their values; for
            // example, with only useX set the camera moves sideways and keeps y and z.
            Vector3 result = panCamera.transform.position;
            if (useX) {
                result.x = scrollConfig.transform.position.x;
            }
            if (useY) {
                result.y = scrollConfig.transform.position.y;
            }
            if (useZ) {
                result.z = scrollConfig.transform.position.z;
            }
            panCamera.transform.position = result;
        }
    }
}
