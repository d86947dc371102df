using System.Globalization;
using System.Text;

namespace System
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the current culture; with no arguments the text is returned as it
        /// is, so a plain message holding braces never throws.
        /// </summary>
        public static string F(this string format, params object[] args)
        {
            if (format == null || args == null || args.Length == 0)
                return format;
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Doubles every brace, so the text passes through string.Format unchanged.
        /// </summary>
        public static string EscapeBraces(this string text)
        {
            return text?.Replace("{", "{{").Replace("}", "}}");
        }

        public static string ToStringOrEmpty(this object value)
        {
            return value == null ? string.Empty : value.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The messages of the exception and of all its inner exceptions, outermost first, joined
        /// with " ---> ".
        /// </summary>
        public static string GetAllMessages(this Exception exception)
        {
            if (exception == null)
                return string.Empty;
            var text = new StringBuilder(exception.Message);
            var aggregate = exception as AggregateException;
            if (aggregate != null)
            {
                foreach (var inner in aggregate.InnerExceptions)
                    text.Append(" ---> ").Append(inner.GetAllMessages());
            }
            else if (exception.InnerException != null)
            {
                text.Append(" ---> ").Append(exception.InnerException.GetAllMessages());
            }
            return text.ToString();
        }
    }
}
