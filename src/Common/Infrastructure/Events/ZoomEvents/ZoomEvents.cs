/*
 * Events reporting whether the view can still zoom out or in.
 */
using Prism.Events;

namespace Common.Infrastructure.Events.ZoomEvents
{
    public class IsCanReduceScaleChangedEvent : PubSubEvent<bool> { }

    public class IsCanIncreaseScaleChangedEvent : PubSubEvent<bool> { }
}
