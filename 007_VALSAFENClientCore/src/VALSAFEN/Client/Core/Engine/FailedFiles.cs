using System;
using System.Collections;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// The failed files of a run. Every failure is counted; only the first <see cref="Capacity"/>
    /// are kept, so a run over a large unreadable folder does not hold them all in memory.
    /// </summary>
    public class FailedFiles : IFailedFiles
    {
        public const int DefaultCapacity = 1000;

        private readonly object sync = new object();
        private readonly List<IFailedFile> items = new List<IFailedFile>();
        private int totalCount;

        public FailedFiles(int capacity = DefaultCapacity)
        {
            Capacity = capacity;
        }

        public int Capacity { get; }

        public int TotalCount
        {
            get { lock (sync) return totalCount; }
        }

        public void Add(string path, Exception error)
        {
            lock (sync)
            {
                totalCount++;
                if (items.Count < Capacity)
                    items.Add(new FailedFile(path, error, DateTime.UtcNow));
            }
        }

        public IEnumerator<IFailedFile> GetEnumerator()
        {
            lock (sync)
                return new List<IFailedFile>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private class FailedFile : IFailedFile
        {
            public FailedFile(string path, Exception error, DateTime timeUtc)
            {
                Path = path;
                Error = error;
                TimeUtc = timeUtc;
            }

            public string Path { get; }
            public Exception Error { get; }
            public DateTime TimeUtc { get; }
        }
    }
}
