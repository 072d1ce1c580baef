/*
 * Contract for reading and saving named string settings on the platform.
 */
namespace CalraNex
{
    public interface IPlatformPreferences
    {
        string GetSettings(string setting);
        void SaveSettings(string setting, string valor);
    }
}
