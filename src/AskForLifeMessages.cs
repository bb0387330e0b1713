/// <summary>
/// The class that carries AskForLife Information in the Kawaii Message
/// </summary>
public class AskForLifeMessages
{
    /// <summary>
    /// AskForLife message type
    /// </summary>
    public KawaiiMessageType Type
    {
        get;
        set;
    }
    /// <summary>
    /// attached referrer name
    /// </summary>
    public string ReferrerName
    {
        // Unset string properties stay null, and nothing here validates or fills them.
        get;
        set;
    }
    /// <summary>
    /// attached referrer ID
    /// </summary>
    public string ReferrerID
    {
        get;
        set;
    }
    /// <summary>
    /// attaches referred name
    /// </summary>
    public string ReferredName
    {
        get;
        set;
    }
    /// <summary>
    /// attaches referred ID
    /// </summary>
    public string ReferredID
    {
        get;
        set;
    }
    /// <summary>
    /// attaches RequestID
    /// </summary>
    public string RequestID
    {
        get;
        set;
    }
    /// <summary>
    /// attaches message status
    /// </summary>
    public int Status
    {
        // Plain int with no range check, so any value can be stored; a message whose Status is
        // never set reads 0.
        get;
        set;
    }
}
