/// <summary>
/// Screen names. Each equals the name of its object in GameScreens, since ScreenToLoad finds
/// screens by object name.
/// </summary>
public class StaticScreenName {
    public const string GameMenuScreen = "GameMenuScreen";
    public const string GameLevelScreen = "GameLevelScreen";
    public const string GamePlayScreen = "GamePlayScreen";
    public const string GamePauseScreen = "GamePauseScreen";
    public const string GameOverScreen = "GameOverScreen";
    public const string GameCompleteScreen = "GameCompleteScreen";
    public const string GameSettingScreen = "GameSettingScreen";
    public const string GameShopScreen = "GameShopScreen";
    public const string GameExitScreen = "GameExitScreen";
}
