//-------------------------------------
// Configuration
//-------------------------------------
public static class S
{
  /// <summary>
  /// Server endpoint and room type used for creating and listing rooms.
  /// </summary>
  public static string ENDPOINT = "ws://game.example";
  public static string GAME_NAME = "demo";
}
