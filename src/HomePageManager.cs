/// <summary>
/// Page manager of the home page. The map reads m_isEnteredHome to know it was entered from home.
/// </summary>
public class HomePageManager : GamePageManager
{
    public static bool m_isEnteredHome = false;
}
