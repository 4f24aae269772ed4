/*
 * Turns an exception into text, either as a name-and-value dump of the public properties of its
 * runtime type or as one line per exception along its InnerException chain.
 */
using System;
using System.Linq;
using System.Text;

namespace CydaTec.Core.Extensions
{
    public static class ExceptionExt
    {
        public static string GetExceptionDetails(this Exception exception)
        {
            var properties = exception.GetType().GetProperties();
             var fields = properties
                .Select(property => new {
                    Name = property.Name,
                    Value = property.GetValue(exception, null) });

              // Null property values print as an empty string after the equals sign, and lines are
              // joined with a bare newline.
              return string.Join("\n",
                 fields.Select(x => x.Name + " = " + (x.Value != null ? x.Value.ToString() : string.Empty)));
        }

        public static string GetExceptionMessages(this Exception exception)
        {
            if (exception == null)
                return string.Empty;

            Exception ex = exception;
            var sb = new StringBuilder();
            // Goes outermost first, so an InvalidOperationException wrapping an ArgumentException
            // yields two lines, each ending in Environment.NewLine.
            do
            {
                sb.AppendLine($"{ex.GetType().Name } - {ex.Message}");
                ex = ex.InnerException;
            }
            while (ex != null);

            return sb.ToString();
        }

    }
}
