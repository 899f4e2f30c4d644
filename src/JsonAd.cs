/// <summary>
/// The ids that EndGame.SubmitScore puts into the ranking server's URL.
/// </summary>
public class JsonAd
{
    public string pId = string.Empty;
    public string tId = string.Empty;
}
