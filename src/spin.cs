using UnityEngine;

public class spin : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        // An empty state name plays the Animator's default state.
        this.GetComponent<Animator>().Play(string.Empty);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
