/*
 * Prism events carrying a panel's new visibility. The host publishes one after its panel toggles,
 * and the toolbar reacts to it.
 */
using Prism.Events;

namespace Common.Infrastructure.Events.PanelsVisibility
{
    public class PresetsPanelVisibilityChanged : PubSubEvent<bool> { }

    public class LeftPanelVisibilityChanged : PubSubEvent<bool> { }

    public class RightPanelVisibilityChanged : PubSubEvent<bool> { }

    public class ImageAttributesPanelVisibilityChanged : PubSubEvent<bool> { }

    public class SearchDialogVisibilityChanged : PubSubEvent<bool> { }

    public class FiltersPanelVisibilityChanged : PubSubEvent<bool> { }
}
