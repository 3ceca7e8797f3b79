/*
 * Tracks one baby's towel drop zones and reports to the room controller once all of them are
 * finished. Update polls isZoneFinish and clears it, so each raise gives one check. On success it
 * sets zoneFinish, calls checkGotas, makes the baby smile and stops its audio. The room controller
 * completes the towel task only when both babies' controllers report done.
 */
using UnityEngine;
using System.Collections.Generic;

public class KindergartenGotasController : MonoBehaviour {
	
	public List<KindergartenTowelActionZone> gotasZones = new List<KindergartenTowelActionZone>();

	public KindergartenRoomController controller;

	public bool isZoneFinish;

	public bool zoneFinish;

	public KindergartenActionObjectToolInstantiate sourceTowel;

	public Animator babyAnimator;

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
				controller.checkGotas();
				babyAnimator.Play("Common_sonreir");
				sequence.StopAudio();
			}
		}

	}

	public bool checkZones()
	{
		// An empty list counts as all finished.
		for(int i = 0; i < gotasZones.Count; i++)
		{
			if(!gotasZones[i].isFinished)
			{
				return false;
			}
		}

		return true;
	}


	public bool IsAnActionObjectInsideZones()
	{

		for(int i = 0; i < gotasZones.Count; i++)
		{
			if(gotasZones[i].actionObjecInside)
			{
				return true;
			}
		}

		return false;
	}

	public void ShowGotas()
	{
		for(int i = 0; i < gotasZones.Count; i++)
		{
			if(gotasZones[i].isFinished)
			{
				gotasZones[i].GetComponent<Animator>().Play("Appears");
				gotasZones[i].isFinished = false;
			}
		}
		zoneFinish = false;
	}

	public void StarBabyGotasAnim(KindergartenTowelActionZone.babyType type)
	{
		controller.animController.StartTowel(type);
		sequence.PlayAudio();
	}


	public void StopBabyGotasAnim(KindergartenTowelActionZone.babyType type)
	{		
		
		// The baby animation and audio keep running while an action object is still inside any
		// zone.
		if(!IsAnActionObjectInsideZones())
		{
			controller.animController.StopTowel(type);
			sequence.StopAudio();
		}		
	}

}
