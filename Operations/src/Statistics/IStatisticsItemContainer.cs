namespace Operations.Statistics
{
    /// <summary>
    /// Something whose runs are counted in a statistics item.
    /// </summary>
    public interface IStatisticsItemContainer
    {
        StatisticsItem StatisticsItem { get; }
    }
}
