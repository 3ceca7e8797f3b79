/*
 * Empty marker attribute for inspector fields; it carries no data.
 */
using UnityEngine;

public class DebugAttribute : PropertyAttribute {}
