/*
 * Draws a single on-screen debug button that wipes all persisted game data and logs through
 * DebugManager. After that it either reloads the current level once reloadSceneTime seconds pass
 * or only logs that a scene change is needed. The layout is computed once in Awake from the screen
 * size.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class DebugDeletePlayerPrefs : MonoBehaviour
{
	Rect rectContent;
	GUILayoutOption buttonWidth;
	GUILayoutOption buttonHeight;
	
	public Vector2 initPositionRatio = new Vector2(0,0);

	public Vector2 buttonSizeRatio = new Vector2(0.125f, 0.06666667f); //width of screen / 8, height of screen / 15

	public bool reloadSceneAfterFinish = true;
	public float reloadSceneTime = 5f;

	void Awake() {
		int width = Screen.width;
		int height = Screen.height;
		
		float effFinitPosx=initPositionRatio.x*width;
		float effFinitPosy=initPositionRatio.y*height;
		// The area starts at the ratio point and stretches to the bottom-right corner; for
		// example, ratio (0.5, 0) on an 800x600 screen gives x 400, y 0, width 400 and height 600.
		rectContent = new Rect(initPositionRatio.x*width,initPositionRatio.y*height,width-effFinitPosx,height-effFinitPosy);
		
		buttonWidth = GUILayout.Width(width*buttonSizeRatio.x);
		buttonHeight = GUILayout.Height(height*buttonSizeRatio.y);
	}
	
	public void OnGUI() {
		GUILayout.BeginArea(rectContent);
		if(GUILayout.Button("Delete game data",buttonWidth,buttonHeight)) {
			DeleteData();
		}
		GUILayout.EndArea();
	}

	private void DeleteData() {
		PersistenceManager.RemoveAllKeys();
		DebugManager.Instance.Log("Game data deleted");

		if(reloadSceneAfterFinish)
		{
			DebugManager.Instance.Log("Wait for reload scene");
			StartCoroutine(_ReloadLevelAfter(reloadSceneTime));
		}
		else
		{
			DebugManager.Instance.Log("Change scene for update configuration");
		}
	}
	
	private IEnumerator _ReloadLevelAfter(float time) {
		yield return new WaitForSeconds(time);
		
		GameManager.Instance.LoadLevel(Application.loadedLevelName);
	}
}
