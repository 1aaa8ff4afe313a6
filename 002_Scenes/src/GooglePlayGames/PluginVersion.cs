/*
 * Exposes the plugin version as integer and string constants, plus a minimum core version code.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const int VersionInt = 2305;

        public const string VersionString = "0.9.01";

        public const long MinGmsCoreVersionCode = 004323030L;
    }
}
