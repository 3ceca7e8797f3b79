using UnityEngine;

namespace com.CYNORIX.Common
{
	/// <summary>
	/// MonoBehaviour base of the framework's scene objects, with overridable enable and destroy messages.
	/// </summary>
	public class CustomBase : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
