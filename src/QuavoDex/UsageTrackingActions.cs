/*
 * Holds the action names wsRequest, wsResponse, StartApp and CloseApp used to label usage-tracking
 * events.
 */
namespace QuavoDex
{
    public static class UsageTrackingActions
    {
        public static string wsRequest = "wsRequest";
        public static string wsResponse = "wsResponse";

        public static string StartApp = "StartApp";
        public static string CloseApp = "CloseApp";
    }
}
