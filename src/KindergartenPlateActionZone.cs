/*
 * Plate zone that fills eating tools. Each empty fork gets the next fruit's material and hides
 * that fruit. Each empty spoon is filled and advances the porridge animation.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;
using System.Collections.Generic;

public class KindergartenPlateActionZone : ActionZoneCollision
{
    /// <summary>
    /// One counter serves both fork and spoon, capping fills at four. fruit must hold at least four
    /// renderers for the fork branch.
    /// </summary>
    private int state = 0;
    public List<SpriteRenderer> fruit = new List<SpriteRenderer>();
    public Animator porridgeAnim;

    public override void DoActionWithActionObject(ActionObject actionObject)
	{
        base.DoActionWithActionObject(actionObject);
        if (actionObject.type == ActionObjectType.FORKBOY || actionObject.type == ActionObjectType.FORKGIRL)
        {
            // Only an empty tool is filled. The mouth zone empties it again on a bite.
            if (!actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull && state < 4)
            {
                actionObject.GetComponent<KindergartenActionObjectEatTool>().food.GetComponent<SpriteRenderer>().material = fruit[state].GetComponent<SpriteRenderer>().material;
                actionObject.GetComponent<KindergartenActionObjectEatTool>().food.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                actionObject.GetComponent<KindergartenActionObjectEatTool>().food.enabled = true;
                actionObject.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject.GetComponent<Animator>().Play("DragFruit");
                actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull = true;
                fruit[state].enabled = false;
                state++;

               
            }
        }

        if (actionObject.type == ActionObjectType.SPOONBOY || actionObject.type == ActionObjectType.SPOONGIRL)
        {
            if (!actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull && state < 4)
            {
                actionObject.GetComponent<Animator>().Play("Full");
                actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull = true;
                state++;

                // Example: the first spoon fill makes state 1 and plays "state1"; the fourth plays
                // "state4".
                porridgeAnim.Play("state" + state);
            }
        }
	}
}
