// Stand-in for the Branch Unity SDK's Branch class (deep-link sessions, shared links, referral credits). Plain stand-in: the opening link and the credits are what the host sets; answers come on the next frame; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Branch
{
    /// <summary>
    /// The parameters of the link that opened the game (null: opened without a link). Keys as in a
    /// Branch link: "$canonical_identifier", "$og_title", "$og_description", "$og_image_url" fill the
    /// object, "~feature"/"~stage" the link properties, other "$" keys its control parameters, and
    /// every other key (e.g. "LinkType", "~referring_link") its custom metadata.
    /// </summary>
    public static Dictionary<string, string> OpeningLinkParams;

    /// <summary>The parameters of every link made by shareLink (the same keys, "~referring_link" holding the link).</summary>
    public static readonly List<Dictionary<string, string>> SharedLinks = new List<Dictionary<string, string>>();

    /// <summary>Objects passed to registerView.</summary>
    public static readonly List<BranchUniversalObject> RegisteredViews = new List<BranchUniversalObject>();

    /// <summary>The id given to setIdentity (null after logout).</summary>
    public static string Identity { get; private set; }

    private static readonly Dictionary<string, int> credits = new Dictionary<string, int>();
    private static readonly Dictionary<string, int> loadedCredits = new Dictionary<string, int>();

    static Branch()
    {
        Engine.OnReset += reset;
    }

    /// <summary>Sets a referral credit bucket, as the Branch dashboard would after referrals.</summary>
    public static void SetCredits(string bucket, int amount)
    {
        credits[bucket] = amount;
    }

    public static void initSession(BranchCallbackWithBranchUniversalObject callback)
    {
        BranchUniversalObject universalObject = new BranchUniversalObject();
        BranchLinkProperties linkProperties = new BranchLinkProperties();
        if (OpeningLinkParams != null)
        {
            foreach (KeyValuePair<string, string> entry in OpeningLinkParams)
            {
                switch (entry.Key)
                {
                    case "$canonical_identifier": universalObject.canonicalIdentifier = entry.Value; break;
                    case "$og_title": universalObject.title = entry.Value; break;
                    case "$og_description": universalObject.contentDescription = entry.Value; break;
                    case "$og_image_url": universalObject.imageUrl = entry.Value; break;
                    case "~feature": linkProperties.feature = entry.Value; break;
                    case "~stage": linkProperties.stage = entry.Value; break;
                    default:
                        if (entry.Key.StartsWith("$"))
                            linkProperties.controlParams[entry.Key] = entry.Value;
                        else
                            universalObject.metadata.AddCustomMetadata(entry.Key, entry.Value);
                        break;
                }
            }
        }
        Engine.Post(() => callback(universalObject, linkProperties, null));
    }

    public static void setIdentity(string userId)
    {
        Identity = userId;
    }

    public static void logout()
    {
        Identity = null;
    }

    public static void registerView(BranchUniversalObject universalObject)
    {
        RegisteredViews.Add(universalObject);
    }

    /// <summary>changed tells whether any credit differs from the previous load.</summary>
    public static void loadRewards(BranchCallbackWithStatus callback)
    {
        bool changed = credits.Count != loadedCredits.Count;
        foreach (KeyValuePair<string, int> entry in credits)
        {
            int loaded;
            if (!loadedCredits.TryGetValue(entry.Key, out loaded) || loaded != entry.Value)
                changed = true;
        }
        loadedCredits.Clear();
        foreach (KeyValuePair<string, int> entry in credits)
        {
            loadedCredits.Add(entry.Key, entry.Value);
        }
        Engine.Post(() => callback(changed, null));
    }

    public static int getCredits(string bucket)
    {
        int amount;
        credits.TryGetValue(bucket, out amount);
        return amount;
    }

    /// <summary>Lowers the bucket by count, not below 0.</summary>
    public static void redeemRewards(int count, string bucket)
    {
        credits[bucket] = Math.Max(0, getCredits(bucket) - count);
    }

    /// <summary>Makes a link from the object and its properties and answers it as "sharedLink".</summary>
    public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
    {
        if (universalObject == null || linkProperties == null)
        {
            Engine.Post(() => callback(null, "Universal object and link properties are needed to share a link"));
            return;
        }

        string link = "https://standin.app.link/" + Uri.EscapeDataString(universalObject.canonicalIdentifier ?? "content") + "/" + (SharedLinks.Count + 1);
        Dictionary<string, string> linkParams = new Dictionary<string, string>(universalObject.metadata.GetCustomMetadata());
        foreach (KeyValuePair<string, string> entry in linkProperties.controlParams)
        {
            linkParams[entry.Key] = entry.Value;
        }
        addIfSet(linkParams, "$canonical_identifier", universalObject.canonicalIdentifier);
        addIfSet(linkParams, "$og_title", universalObject.title);
        addIfSet(linkParams, "$og_description", universalObject.contentDescription);
        addIfSet(linkParams, "$og_image_url", universalObject.imageUrl);
        addIfSet(linkParams, "~feature", linkProperties.feature);
        addIfSet(linkParams, "~stage", linkProperties.stage);
        linkParams["~referring_link"] = link;
        SharedLinks.Add(linkParams);

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("sharedLink", link);
        parameters.Add("sharedChannel", "copy");
        Engine.Post(() => callback(parameters, null));
    }

    private static void addIfSet(Dictionary<string, string> linkParams, string key, string value)
    {
        if (value != null)
            linkParams[key] = value;
    }

    private static void reset()
    {
        OpeningLinkParams = null;
        SharedLinks.Clear();
        RegisteredViews.Clear();
        Identity = null;
        credits.Clear();
        loadedCredits.Clear();
    }
}
