// Stand-in for the Branch Unity SDK's BranchUniversalObject (the content a link points to).
public class BranchUniversalObject
{
    /// <summary>Values for contentIndexMode.</summary>
    public static class CONTENT_INDEX_MODE
    {
        public const int PRIVATE = 1;
    }

    public string canonicalIdentifier;
    public string title;
    public string contentDescription;
    public string imageUrl;
    public int contentIndexMode;
    public BranchContentMetadata metadata = new BranchContentMetadata();
}
