/*
 * Events switching the toolbar's zoom, compare and quick-compare features on or off.
 */
using Prism.Events;

namespace Common.Infrastructure.Events.TopToolbarEnabledEvents
{
    public class ZoomEnabled : PubSubEvent<bool> { }

    public class CompareEnabled : PubSubEvent<bool> { }

    public class QuickCompareEnabled : PubSubEvent<bool> { }
}
