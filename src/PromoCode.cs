/// <summary>
/// Plain data record pairing a Code string with two integers, Level and Seen.
/// </summary>
public class PromoCode
{
    public string Code { get; set; }
    public int Level { get; set; }
    public int Seen { get; set; }
}
