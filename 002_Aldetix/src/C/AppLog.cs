using NLog;

namespace C
{
    /// <summary>The program's one logger.</summary>
    public static class AppLog
    {
        public static readonly Logger Logger = LogManager.GetLogger("Aldetix");
    }
}
