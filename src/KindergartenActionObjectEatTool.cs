using UnityEngine;

/// <summary>
/// Food tool data holder; Start and Update are empty and do nothing per frame.
/// </summary>
public class KindergartenActionObjectEatTool : ActionObjectCollisionStatic
{
 
	public SpriteRenderer food;
	public bool isFull;
	public ActionObject father;
	public GameObject plate;
		
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
