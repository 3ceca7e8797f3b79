/*
 * Serializable pairing of an action-object type with a popup activity.
 */
using UnityEngine;

[System.Serializable]
public class PairAOTypePopupActivity
{
	public ActionObjectType type;
	public PopupActivity popupActivity;
}
