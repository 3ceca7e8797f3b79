/*
 * Tracks one baby's messy-hair comb zones and reports to the room controller when all of them are
 * finished. Update polls isZoneFinish and clears it. On success it sets zoneFinish, calls
 * checkHair and makes the baby smile. The hair controller fills hairZones. ShowHair and HideHair
 * check each zone's isShow, so Appears or Disappears plays only on zones that change visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class KindergartenMessyHairController : MonoBehaviour {

	public KindergartenRoomController controller;

	public List<KidergartenActionZoneCombHair> hairZones = new List<KidergartenActionZoneCombHair>();

	public bool isZoneFinish;

	public bool zoneFinish;

	public bool isFirstTime;

	public Animator babyAnim;

	public PlayAudioGroupSequence sequence;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isZoneFinish)
		{
		

			isZoneFinish = false;
			
			if(checkZones())
			{
				zoneFinish = true;
				controller.checkHair();
				babyAnim.Play("Common_sonreir");
			}
		}

	}

	public bool checkZones()
	{
		for(int i = 0; i < hairZones.Count; i++)
		{
			if(!hairZones[i].isFinished)
			{
				return false;
			}
		}

		return true;
	}
	public void ShowHair()
	{
		zoneFinish = false;
		for(int i = 0; i < hairZones.Count; i++)
		{
			if(!hairZones[i].isShow)
			{
				hairZones[i].GetComponent<Animator>().Play("Appears");
				// Re-shown hair must be combed again, and zoneFinish has already been cleared
				// above.
				hairZones[i].isFinished = false;
				hairZones[i].isShow = true;
			}
		}
	}
	
	public void HideHair()
	{
		zoneFinish = false;
		for(int i = 0; i < hairZones.Count; i++)
		{
			if(hairZones[i].isShow)
			{
				hairZones[i].GetComponent<Animator>().Play("Disappears");
				hairZones[i].isShow = false;
			}
		}
	}

	public bool IsAnActionObjectInsideZones()
	{
		
		for(int i = 0; i < hairZones.Count; i++)
		{
			if(hairZones[i].actionObjecInside)
			{
				return true;
			}
		}
		
		return false;
	}

	public void StarBabyHairAnim(KidergartenActionZoneCombHair.babyType type)
	{
		controller.animController.StartHair(type);
		sequence.PlayAudio();
	}
	
	
	public void StopBabyHairAnim(KidergartenActionZoneCombHair.babyType type)
	{		
		
		if(!IsAnActionObjectInsideZones())
		{
			// Sets isFirstTime only when the last action object has left every zone.
			isFirstTime = true;
			controller.animController.StopHair(type);
			sequence.StopAudio();
		}		
	}
}
