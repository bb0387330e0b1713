// Stand-in for the Branch Unity SDK's BranchContentMetadata (custom key/value data carried by a link).
using System.Collections.Generic;

public class BranchContentMetadata
{
    private readonly Dictionary<string, string> customMetadata = new Dictionary<string, string>();

    public BranchContentMetadata AddCustomMetadata(string key, string value)
    {
        customMetadata[key] = value;
        return this;
    }

    public Dictionary<string, string> GetCustomMetadata()
    {
        return customMetadata;
    }
}
