/*
 * Loads the "GamePlay" scene in the background while updating a progress bar and percentage,
 * starts the background music at the stored volume, and sets the language to Chinese.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EazyTools.SoundManager;

public class Loading : MonoBehaviour
{
    public Slider slider;
    public Text progressText;

    void Start()
    {
        StartCoroutine(LoadAsynchronously("GamePlay"));

        // The default volume of 1 matches the settings screen default.
        SoundManager.GetAudio(SoundManager.PlayMusic(AudioClipFiles.instance.backgroundMusicAudioClip,
            PlayerPrefs.GetFloat(StaticKey.GameVolumeSlider,1), true, true)).Play();


        //Default Chinese
        LanguageManager.Instance.ChangeLanguageType(LanguageType.Chinese);
    }


    IEnumerator LoadAsynchronously(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);


        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 until the scene activates, so dividing by
            // 0.9 fills the bar. A progress of 0.45 gives 0.5 and "50 %".
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            int percent = (int)(progress * 100);
            progressText.text = percent + " %";

            yield return null;
        }
    }
}
