/*
 * Debug record linking a group id with its item list and timing progress. temporized is true only
 * when a progress object was passed in.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HelpItemsProgressByGroupId
{
    public string groupId;
    public List<AbstractHelpItem> helpItemList;
    public bool temporized;
    public HelpTimeProgress progress;

    public HelpItemsProgressByGroupId(string groupId, List<AbstractHelpItem> helpItemList, HelpTimeProgress progress)
    {
        this.groupId = groupId;
        this.helpItemList = helpItemList;
        this.progress = progress;
        if(progress != null)
        {
            temporized = true;
        }
        else
        {
            temporized = false;
        }
    }

    /// <summary>
    /// Equality and hash use groupId alone, so List.Contains in HelpManager treats two records for
    /// the same group as equal.
    /// </summary>
    public override bool Equals (object obj)
    {
        HelpItemsProgressByGroupId progress = obj as HelpItemsProgressByGroupId;
        return progress.groupId == this.groupId;
    }

    public override int GetHashCode ()
    {
        return groupId.GetHashCode();
    }
}
