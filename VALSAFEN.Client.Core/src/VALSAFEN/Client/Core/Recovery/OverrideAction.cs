namespace VALSAFEN.Client.Core.Recovery
{
    /// <summary>What to do when a recovered file's place is taken.</summary>
    public enum OverrideAction
    {
        Skip,
        Replace,
        /// <summary>Recover beside it under a free name ("name (1).ext").</summary>
        Rename,
        /// <summary>Stop the recovery.</summary>
        CancelOperations
    }

    public interface IOverrideFileResolver
    {
        OverrideAction ResolveFileAction(string fileName);
    }
}
