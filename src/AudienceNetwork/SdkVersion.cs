/*
 * Reports the Audience Network SDK build as a static read-only string.
 */
namespace AudienceNetwork
{
  public class SdkVersion
  {
    public static string Build
    {
      get
      {
        return "4.17.0"; 
      }
    }
  }
}
