/*
 * Draggable tool clone that keeps a reference to the instantiator that spawned it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KindergartenActionObjectTool : AppActionObjectCollision
{
    public KindergartenActionObjectToolInstantiate source;
}
