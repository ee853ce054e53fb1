//-------------------------------------
// Configuration
//-------------------------------------
public static class Configuration
{
  /// <summary>
  /// Clients connect to ENDPOINT and create rooms under GAME_NAME.
  /// </summary>
  public static string ENDPOINT = "ws://game.example";
  public static string GAME_NAME = "demo";
}
