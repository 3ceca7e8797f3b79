using UnityEngine;

namespace com.CYNORIX.PopUpsManager
{
	/// <summary>
	/// A popup group: its id and the layer prefabs made over the source when the group opens.
	/// </summary>
	public class PopUpAsset : ScriptableObject
	{
		public string id;
		public PopUpLayer[] layers;
	}
}
