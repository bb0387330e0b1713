// Stand-in for the Branch Unity SDK's BranchCallbackWithBranchUniversalObject delegate (answer to Branch.initSession).
public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);
