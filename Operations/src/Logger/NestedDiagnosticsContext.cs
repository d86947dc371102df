using System;
using System.Collections.Generic;
using System.Linq;

namespace Operations.Logger
{
    /// <summary>
    /// Values attached once and read again on every use, so an error entry shows the state at the
    /// moment it is written (application version, signed-in account, ...).
    /// </summary>
    public class NestedDiagnosticsContext
    {
        private readonly List<Func<object>> _providers = new List<Func<object>>();

        public void Attach(Func<object> provider)
        {
            if (provider == null) throw new ArgumentNullException("provider");
            lock (_providers)
                _providers.Add(provider);
        }

        /// <summary>
        /// One line per attached value, in the order attached; null values and failing providers
        /// are left out.
        /// </summary>
        public string GetContext()
        {
            Func<object>[] providers;
            lock (_providers)
                providers = _providers.ToArray();
            var lines = new List<string>();
            foreach (var provider in providers)
            {
                try
                {
                    var value = provider();
                    if (value != null)
                        lines.Add(value.ToString());
                }
                catch (Exception) { }
            }
            return string.Join(Environment.NewLine, lines.ToArray());
        }
    }
}
