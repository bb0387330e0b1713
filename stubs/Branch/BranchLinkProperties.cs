// Stand-in for the Branch Unity SDK's BranchLinkProperties (how a link was made: feature, stage and "$" control parameters).
using System.Collections.Generic;

public class BranchLinkProperties
{
    public string feature;
    public string stage;
    public Dictionary<string, string> controlParams = new Dictionary<string, string>();
}
