/*
 * Pairs a help group id with its timing settings for inspector lists.
 */
using System;

[Serializable]
public class HelpGroupTimeConfiguration
{
    public string groupId;
    public HelpTimeConfiguration configuration;
}
