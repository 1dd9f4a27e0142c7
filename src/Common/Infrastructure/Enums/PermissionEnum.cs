/*
 * Permissions that ApplicationHelper.IsEnabled checks for presets and adjusters.
 */
namespace Common.Infrastructure.Enums
{
    public enum PermissionEnum
    {
        Presets,
        AllAdjusters
    }
}
