using UnityEngine;

public class ResetScale : MonoBehaviour 
{
	public bool resetOnStart;

	private bool resetDone;

	void Start()
	{
		if(resetOnStart)
		{
			Reset();
		}
	}

	public void Reset()
	{
		// resetDone makes this run at most once. A second run would invert the already changed
		// lossyScale.
		if(!resetDone)
		{
			Vector3 resetedScale = new Vector3(1f / transform.lossyScale.x, 1f / transform.lossyScale.y, 1f / transform.lossyScale.z);
			transform.localScale = resetedScale;
			resetDone = true;
		}
	}
}
