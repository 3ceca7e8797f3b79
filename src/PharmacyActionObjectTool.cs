/*
 * Adds a source reference, which the main zone controller reads to show that item again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PharmacyActionObjectTool : AppActionObjectCollision
{
    public PharmacyActionObjectToolInstantiate source;
}
