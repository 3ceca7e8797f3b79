/*
 * Draggable diaper clone that keeps a reference to the instantiator that spawned it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KindergartenDiapperActionObject : AppActionObjectCollision
{
    public KindergartenActionObjectToolInstantiate source;
}
