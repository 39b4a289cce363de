using RealPresenceDesktop.Model.Call;

namespace RealPresenceDesktop.Model.CallStatistics
{
    /// <summary>
    /// Gives the statistics report of a call.
    /// </summary>
    public interface ICallStatisticsManager
    {
        StatisticsInfo GetMediaStatistics(ICallSession callSession);
    }
}
