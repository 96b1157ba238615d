/// <summary>
/// The name the game logs its events under: one IAS_Analytics, made on first use (IAS_Manager.Instance
/// must exist by then).
/// </summary>
public static class GoogleAnalytics
{
    private static IAS_Analytics _Instance;

    public static IAS_Analytics Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new IAS_Analytics();
            }
            return _Instance;
        }
    }
}
