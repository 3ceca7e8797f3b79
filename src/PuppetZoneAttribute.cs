/*
 * Property attribute holding a path string, which stays empty unless one is passed to the
 * constructor.
 */
using UnityEngine;

public class PuppetZoneAttribute : PropertyAttribute
{
    public readonly string databasePath = string.Empty;

    public PuppetZoneAttribute(){}

    public PuppetZoneAttribute(string path)
    {
        databasePath = path;
    }
}
