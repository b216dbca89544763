/// <summary>
/// The order matches the columns of Resources/Language.txt after the id.
/// </summary>
public enum LanguageType {
    English,
    Chinese
}
