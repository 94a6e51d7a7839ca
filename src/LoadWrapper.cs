using UnityEngine;
using UnityEngine.SceneManagement;
using NordeNex;

public static class LoadWrapper
{
    /// <summary>
    /// mode is ignored and the scene is loaded the way the loader itself does; an object named
    /// BrirotraLoader must exist in the scene.
    /// </summary>
    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
        BrirotraLoader loader = GameObject.Find("BrirotraLoader").GetComponent<BrirotraLoader>();
        loader.LoadSceneByName(sceneName);
    }
}
