// Stands in for the GameAnalytics SDK's enums.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public enum GAErrorSeverity
    {
    }
}
