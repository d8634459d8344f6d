// Small working replacement of the third-party Initiate script: Fade loads the scene through
// SceneManager without drawing a fade, and IsSceneLoaded tells when that scene is in.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    static bool loaded = true;

    static Initiate()
    {
        SceneManager.sceneLoaded += () => loaded = true;
    }

    public static void Fade(string scene, Color color, float multiplier)
    {
        loaded = false;
        SceneManager.LoadScene(scene);
    }

    public static bool IsSceneLoaded() => loaded;
}
