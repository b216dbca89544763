using UnityEngine;

public class UITools {
    /// <summary>
    /// Loads a sprite by its path under Resources, without the extension.
    /// </summary>
    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
