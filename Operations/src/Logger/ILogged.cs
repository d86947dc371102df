namespace Operations.Logger
{
    /// <summary>
    /// Something that writes through its own log.
    /// </summary>
    public interface ILogged
    {
        ILog Log { get; }
    }
}
