/*
 * Reports plugin mode and whether the host is a Photoshop plugin.
 */
namespace Common.Plugin
{
    public interface IPluginHelper
    {
        bool IsPluginMode { get; }

        bool IsPhotoshopPlugin();
    }
}
