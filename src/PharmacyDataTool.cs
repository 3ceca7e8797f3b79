/*
 * Data record that pairs an activity prefab with its tool object.
 */
using UnityEngine;
using DG.Tweening;
public class PharmacyDataTool : DataBase
{
   public GameObject activityPrefab;
    public GameObject tool;
}
