/*
 * Prism events carrying the screen, or right-panel view, being switched to.
 */
using Common.Infrastructure.Enums;
using Prism.Events;

namespace Common.Infrastructure.Events.Navigation
{
    public class NavigationToModuleEvent : PubSubEvent<NavigationToViewEnum> { }

    public class NavigationToModuleRightPanelEvent : PubSubEvent<NavigationToViewRightPanelEnum> { }
}
