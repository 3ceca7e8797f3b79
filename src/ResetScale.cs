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
		// resetDone makes this run at most once; a second run would change nothing unless the
		// parent's scale had changed.
		if(!resetDone)
		{
			Vector3 resetedScale = new Vector3(transform.localScale.x / transform.lossyScale.x, transform.localScale.y / transform.lossyScale.y, transform.localScale.z / transform.lossyScale.z);
			transform.localScale = resetedScale;
			resetDone = true;
		}
	}
}
