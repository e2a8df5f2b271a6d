// Stands in for Plugin.Settings.Abstractions' ISettings: the value types Utils/Settings.cs keeps.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        decimal GetValueOrDefault(string key, decimal defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, decimal value);
    }
}
