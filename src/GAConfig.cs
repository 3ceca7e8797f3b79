/*
 * Holds, as one inspector-edited asset, the strings for event names, event parameter names, on and
 * off values, item ids and resource currency names. It has no logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class GAConfig : ScriptableObject
{
    public string id;

    public string eventNameStartApp;
    public string eventNameIAP;
    public string eventNameStartGame;
    public string eventNameEndGame;
    public string eventNameNavigation;
    public string eventNameSettings;
    public string eventNameHomeCollectionAppCheck;
	public string eventNameStartTool;
	public string eventNameEndTool;
    public string eventNameABTest;

    public string eventParamNameDuration;
	public string eventParamNameObjectives;
    public string eventParamNameHearts;
	public string eventParamNameSounds;

    public string eventValueOn;
    public string eventValueOff;
    public string itemIdValueCollect;
    public string itemIdValuePlay;

    public string resourceCurrencyHeart;
    public string resourceCurrencyCamera;

}
