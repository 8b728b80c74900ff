/// <summary>
/// Knows which module (map, spa, hair salon...) the player is in and starts its background music.
/// </summary>
public class ModuleManager
{
    private static ModuleManager s_instance;

    public static ModuleManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ModuleManager();
            }
            return s_instance;
        }
    }

    public string currentModule { get; private set; }

    /// <summary>
    /// Records moduleName as the current module; with playBgMusic its music "music/moduleName" starts.
    /// </summary>
    public void EnterModule(string moduleName, bool playBgMusic = true)
    {
        currentModule = moduleName;
        if (playBgMusic)
        {
            AudioManager.Instance.PlayMusic("music/" + moduleName);
        }
    }
}
