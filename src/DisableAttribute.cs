/*
 * Empty PropertyAttribute subclass used only as a field marker.
 */
using UnityEngine;

public class DisableAttribute : PropertyAttribute {}
