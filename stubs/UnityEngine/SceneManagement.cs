// Stand-in for UnityEngine.SceneManagement: the game has one scene, which the host registers and
// builds; loading it destroys the current scene at the end of the frame and builds it anew.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
