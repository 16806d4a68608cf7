/*
 * Plain stand-in for the Unity engine's scene management, which can't run here. A scene is built
 * by the builder the host registered under its name, on the frame after it is asked for.
 */
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.LoadScene(sceneName);
        }

        public static bool UnloadScene(string sceneName)
        {
            Engine.UnloadScene(sceneName);
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name };
        }

        public static bool SetActiveScene(Scene scene)
        {
            Engine.activeScene = scene.name;
            return true;
        }
    }
}
