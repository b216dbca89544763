/// <summary>
/// PlayerPrefs keys. Keys that end in a number have the level or paint number appended.
/// </summary>
public class StaticKey {
    public const string GameVolumeSlider = "GameVolumeSlider";
    public const string GameMusicToggle = "GameMusicToggle";
    public const string GameSoundToggle = "GameSoundToggle";
    public const string SteeringWheel = "SteeringWheel";
    public const string BusBodyNumber = "BusBodyNumber";
    public const string BusOwnByUser = "BusOwnByUser";
    public const string LevelToPlay = "LevelToPlay";
    public const string LevelCompleteByUser = "LevelCompleteByUser";
    public const string LevelHighScoer = "LevelHighScoer";
    public const string UserCurrency = "UserCurrency";
    public const string AwardDay = "AwardDay";
    public const string SignDays = "SignDays";
}
