/*
 * Marker attribute with no members, applied to inspector fields.
 */
using UnityEngine;

public class RedNullAttribute : PropertyAttribute {}
