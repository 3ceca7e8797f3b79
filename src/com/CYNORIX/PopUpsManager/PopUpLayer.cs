using UnityEngine;

namespace com.CYNORIX.PopUpsManager
{
	/// <summary>
	/// One layer of an open popup group. Closing a layer unloads its whole group.
	/// </summary>
	public class PopUpLayer : MonoBehaviour
	{
		public string id;

		// Set by the source that made this layer
		[System.NonSerialized]
		public PopUpsSource source;

		public virtual void Close()
		{
			if (source != null)
			{
				source.ClosePopUp();
			}
		}
	}
}
