// Stand-in for the Branch Unity SDK's BranchCallbackWithStatus delegate (answer to Branch.loadRewards).
public delegate void BranchCallbackWithStatus(bool changed, string error);
