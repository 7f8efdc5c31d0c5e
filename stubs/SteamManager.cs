// Stand-in for the usual Steamworks manager component (a Steam client with Steam Input): not the
// real one. It starts the stand-in client on Awake, pumps its callbacks every frame and shuts it
// down when the kept instance is destroyed.
using Steamworks;

public class SteamManager : UnityEngine.MonoBehaviour
{
    private static SteamManager instance;

    public static bool Initialized { get; private set; }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        Initialized = SteamAPI.Init();
    }

    private void Update()
    {
        if (instance != this || !Initialized)
        {
            return;
        }
        SteamAPI.RunCallbacks();
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        if (Initialized)
        {
            SteamAPI.Shutdown();
        }
        Initialized = false;
    }
}
