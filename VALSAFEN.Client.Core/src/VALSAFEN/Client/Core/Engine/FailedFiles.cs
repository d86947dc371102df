/*
 * Records failed files from many workers under one lock. Each Add raises TotalCount, but only the
 * first capacity failures are kept with their path and error. Enumerating copies the kept items
 * under the lock, so a caller can loop over them while workers keep adding.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>Keeps the first Capacity failures only, so a large unreadable folder is not held in memory.</summary>
    public class FailedFiles : IFailedFiles
    {
        private readonly object sync = new object();
        private readonly List<IFailedFile> items = new List<IFailedFile>();
        private readonly int capacity;
        private int totalCount;

        /// <summary>
        /// A capacity of 0 or less keeps no items but still counts every failure.
        /// </summary>
        public FailedFiles(int capacity = 1000)
        {
            this.capacity = capacity;
        }

        public int TotalCount
        {
            get { lock (sync) return totalCount; }
        }

        public void Add(string path, Exception error)
        {
            lock (sync)
            {
                // The count comes before the capacity check. With capacity 1000 and 1500 failures,
                // TotalCount is 1500 and 1000 are listed.
                totalCount++;
                if (items.Count < capacity)
                    items.Add(new FailedFile { Path = path, Error = error });
            }
        }

        public IEnumerator<IFailedFile> GetEnumerator()
        {
            // Enumerating the copy outside the lock cannot be broken by an Add made meanwhile.
            lock (sync)
                return new List<IFailedFile>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private class FailedFile : IFailedFile
        {
            public string Path { get; set; }
            public Exception Error { get; set; }
        }
    }
}
