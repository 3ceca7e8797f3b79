/*
 * Chooses which messy-hair zones a baby must comb and which tail objects to show, based on an
 * index. For indices 0 to 4, SetHairForBaby adds the central zones to the shared messy-hair
 * controller. For a girl, indices 0, 2 and 4 also add the top-tail zones and enable the up tails,
 * while 1 and 3 use the bottom ones. Boys get only the central zones, and any other index adds
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
public class KindergartenHairController : MonoBehaviour {


	public enum typeOfHair
	{Negro, Chino, Rubio, Pelirrojo, Moreno};
	public enum typeOfBaby
	{Boy, Girl};
	public typeOfHair type;
	public typeOfBaby baby;
	public KindergartenMessyHairController messyHairController;
	public List<GameObject> upTails = new List<GameObject>();
	public List<GameObject> bottomTails = new List<GameObject>();
	public List<KidergartenActionZoneCombHair> centralMessyHair = new List<KidergartenActionZoneCombHair>();
	public List<KidergartenActionZoneCombHair> topTailMessyHair = new List<KidergartenActionZoneCombHair>();
	public List<KidergartenActionZoneCombHair> bottomTailMessyHair = new List<KidergartenActionZoneCombHair>();

	public void SetHairForBaby(int index)
	{
			switch (index) {
		case 0:
			SetMeesyHairToController (centralMessyHair);
			if (baby == typeOfBaby.Girl) {
				SetMeesyHairToController (topTailMessyHair);
				ActiveTails (upTails);
			}
			break;
		case 1:
			SetMeesyHairToController (centralMessyHair);
			if (baby == typeOfBaby.Girl) {
				SetMeesyHairToController (bottomTailMessyHair);
				ActiveTails (bottomTails);
			}
			break;
		case 2:
			SetMeesyHairToController (centralMessyHair);
			if (baby == typeOfBaby.Girl) {
				SetMeesyHairToController (topTailMessyHair);
				ActiveTails (upTails);}
			break;
		case 3:
			SetMeesyHairToController (centralMessyHair);
			if (baby == typeOfBaby.Girl) {
				SetMeesyHairToController (bottomTailMessyHair);
				ActiveTails (bottomTails);}
			break;
		case 4:
			SetMeesyHairToController (centralMessyHair);
			if (baby == typeOfBaby.Girl) {
				SetMeesyHairToController (topTailMessyHair);
				ActiveTails (upTails);}
			break;
		}

	}

	/// <summary>
	/// Appends rather than replaces, so calling SetHairForBaby twice puts the same zones in
	/// hairZones twice.
	/// </summary>
	public void SetMeesyHairToController(List<KidergartenActionZoneCombHair> messyHair)
	{
		for (int i = 0; i < messyHair.Count; i++) {
			messyHairController.hairZones.Add(messyHair[i]);
		}
	}

	/// <summary>
	/// Only activates; tails that are already active stay active, and none are turned off.
	/// </summary>
	public void ActiveTails(List<GameObject> tails)
	{
		for (int i = 0; i < tails.Count; i++) {
			tails[i].SetActive(true);
		}
	}
}
