/*
 * Prefab component whose DestroyOnAnimation removes its own GameObject; OnAnimationFinish does
 * nothing.
 */
using UnityEngine;

public class KindergartenBathThermometherPrefab : MonoBehaviour {
	
	public KindergartenThermometherActionZone controller;
	
	
	public void OnAnimationFinish()
	{
		
		
	}
	
	public void DestroyOnAnimation()
	{
		Destroy(gameObject);
	}
}
