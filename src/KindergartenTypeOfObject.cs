/*
 * Tags a GameObject with an ActionObjectType for other scripts to read.
 */
using UnityEngine;

public class KindergartenTypeOfObject : MonoBehaviour
{
    public ActionObjectType type;
}
