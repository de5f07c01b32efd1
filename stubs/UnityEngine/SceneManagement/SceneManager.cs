// Stand-in for UnityEngine.SceneManagement: loading a scene by name runs the builder that the
// host registered under that name (Engine.scenes); a load is carried out at the next frame.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.currentScene;
        public static void LoadScene(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoad(name);
    }
}
