/*
 * Draws an on-screen debug button that asks PaymentsManager to remove all payments and reacts to
 * its OnRemoveAllPayments event. On success it logs and reloads the current level after
 * reloadSceneTime seconds; on failure it only logs. The button layout is computed once in Awake
 * from screen ratios.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

using System.Collections.Generic;

public class DebugRemovePayments : MonoBehaviour {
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
		rectContent = new Rect(initPositionRatio.x*width,initPositionRatio.y*height,width-effFinitPosx,height-effFinitPosy);
		
		buttonWidth = GUILayout.Width(width*buttonSizeRatio.x);
		buttonHeight = GUILayout.Height(height*buttonSizeRatio.y);
	}
	
	public void OnGUI() {
		GUILayout.BeginArea(rectContent);
		if(GUILayout.Button("Remove payments",buttonWidth,buttonHeight)) 
		{
			ResetAllPayments();
		}
		GUILayout.EndArea();
	}

	void ResetAllPayments()
	{
		DebugManager.Instance.Log("Starting Payment process");

		// remove before add
		PaymentsManager.Instance.OnRemoveAllPayments -= HandleRemoveAllPayments;
		PaymentsManager.Instance.OnRemoveAllPayments += HandleRemoveAllPayments;
		
		// launch reset
		PaymentsManager.Instance.RemoveAllPayments();
	}
	
	public void HandleRemoveAllPayments(bool purchaseRemoved)
	{
		if(purchaseRemoved)
		{
			DebugManager.Instance.Log("All payments removed");
			StartCoroutine(_ReloadLevelAfter(reloadSceneTime));
		}
		else
		{
			DebugManager.Instance.Log("ERROR: Removing payments error");
		}
	}

	void OnDestroy()
	{
		// Detaches from the event so the manager stops calling into this destroyed component; this
		// is skipped when no manager instance exists.
		if(PaymentsManager.Instance != null)
			PaymentsManager.Instance.OnRemoveAllPayments -= HandleRemoveAllPayments;
	}

	private IEnumerator _ReloadLevelAfter(float time) {
		yield return new WaitForSeconds(time);
		
		GameManager.Instance.LoadLevel(Application.loadedLevelName);
	}
}
