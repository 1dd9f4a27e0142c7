/*
 * Reports which screen the host is showing right now.
 */
using Common.Infrastructure.Enums;

namespace Common.Infrastructure.Interfaces.Managers
{
    public interface INavigationManager
    {
        NavigationToViewEnum GetCurrentModule();
    }
}
