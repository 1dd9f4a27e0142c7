// Stand-in for the analytics client: there is no analytics server here, so nothing is sent.
using System.Threading.Tasks;

namespace Common.Web.Helpers
{
    public enum AnalyticsEventsEnum
    {
        MetadataPanel
    }

    public static class Analytics
    {
        public static Task SendAsync(AnalyticsEventsEnum analyticsEvent, bool value)
        {
            return Task.CompletedTask;
        }
    }
}
