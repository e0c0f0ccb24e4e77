using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour {
    public SceneLoader()
    {

    }

    /// <summary>
    /// Expects the bundle at ApplicationDir + levelName + ".unity3d", e.g. "Login" needs
    /// "Login.unity3d".
    /// </summary>
    public void LoadLevel(string levelName)
    {
        string path = "file://" + ResourcePath.ApplicationDir + levelName + ".unity3d";

        StartCoroutine(LoadLevelAsync(path,levelName,false));
    }

    IEnumerator LoadLevelAsync(string path,string levelName,bool bAdditive)
    {
        
        WWW download = new WWW(path);

        while (!download.isDone)
        {
            yield return null;
        }

        // The scene can be loaded by name only while its bundle is loaded, so the bundle is
        // unloaded after the level load finishes.
        AssetBundle bundle = download.assetBundle;
        if (bundle != null)
        {
            AsyncOperation opt;
            if (!bAdditive)
            {
                opt = Application.LoadLevelAsync(levelName);
            }
            else
            {
                opt = Application.LoadLevelAdditiveAsync(levelName);
            }
            while (!opt.isDone)
            {
                yield return null;
            }

            // Passing false keeps the scene objects that were already loaded from the bundle.
            bundle.Unload(false);
        }
        download.Dispose();
    }
}
