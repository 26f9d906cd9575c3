// Stand-ins for outside assets of the menu and the race (not the assets themselves), with the members
// the game's scripts call: a scene loader without a loading screen, a minimap with nothing to draw and
// a menu camera orbit with no camera.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level) => SceneManager.LoadScene(level);
}

public class bl_MiniMap : MonoBehaviour
{
    /// <summary>What the minimap is centred on.</summary>
    public GameObject m_Target;
}

public class bl_CameraOrbit : MonoBehaviour
{
    /// <summary>What the menu camera orbits.</summary>
    public Transform Target;

    public void SetTarget(Transform target) => Target = target;
}
