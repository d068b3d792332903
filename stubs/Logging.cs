// Stand-in for the FDT frame application's logging, which cannot be had here: one line to standard error.
using System;

namespace Logging
{
    /// <summary>The categories of internal log messages.</summary>
    public enum InternalLogCategory
    {
        InterfaceActions,
        Error
    }

    /// <summary>Writes internal log messages.</summary>
    public static class Logger
    {
        /// <summary>Writes one line with the category, message, class and method to standard error.</summary>
        public static void LogInternalMessage(InternalLogCategory category, string message, string className, string methodName)
        {
            Console.Error.WriteLine(string.Format("{0} {1}.{2}: {3}", category, className, methodName, message));
        }
    }
}
