// Stand-in for the Branch Unity SDK's BranchCallbackWithParams delegate (answer to Branch.shareLink).
using System.Collections.Generic;

public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);
