using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;

/// <summary>
/// Shows a pulsing loading text while a scene loads asynchronously after LoadScene is called.
/// </summary>
public class SceneLoader : MonoBehaviour {
    bool startPingCame = false;
    bool loadScene = false;
    [SerializeField]
    public int scene;
    [SerializeField]
    private Text loadingText;
    [SerializeField]
    private GameObject loadingCanvas;

    void Start()
    {
        loadingCanvas.SetActive(false);
    }
	void Update ()
    {
        // loadScene latches so the load coroutine starts only once.
        if (startPingCame && !loadScene)
        {
            loadScene = true;
            StartCoroutine(LoadNewScene());
        }
	    if(loadScene)
        {
            loadingCanvas.SetActive(true);
            loadingText.text = LanguageManager.Instance.GetTextValue("yukleniyor");
            // Alpha bounces between 0 and 1 each second to pulse the text.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
        }
    }
    IEnumerator LoadNewScene()
    {
        // Start an asynchronous operation to load the selected scene.
        AsyncOperation async = Application.LoadLevelAsync(scene);
        
        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Only records the index; the load starts on the next Update.
    /// </summary>
    public void LoadScene(int sceneIndex)
    {
        scene = sceneIndex;
        startPingCame = true;
    }
}
