using System.Collections.Generic;

/// <summary>
/// One day of the sign-in list, as WebService reads it from the JSON. gift holds the day's reward
/// record, which SignUpManager turns into a Gift.
/// </summary>
public class SignUpData
{
    public string id { get; set; }
    public string giftId { get; set; }
    public string signInDay { get; set; }
    public string createDate { get; set; }
    public string status { get; set; }
    public string mark { get; set; }
    public Dictionary<string, object> gift { get; set; }
}
