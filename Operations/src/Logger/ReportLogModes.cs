using System;

namespace Operations.Logger
{
    /// <summary>
    /// Which lines an operation writes: its start line, its finish line, and a progress line on
    /// every Publish after the first.
    /// </summary>
    [Flags]
    public enum ReportLogModes
    {
        None = 0,
        Start = 1,
        Finish = 2,
        StartAndFinish = Start | Finish,
        Publish = 4
    }
}
