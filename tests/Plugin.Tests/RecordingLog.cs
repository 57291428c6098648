/*
 * Collects each log message as a level-prefixed string in an in-memory list that tests can
 * inspect, and the assembly attribute makes this assembly's tests run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    using System;
    using System.Collections.Generic;
    using Resto.Front.Api;

    /// <summary>
    /// Лог iiko Front, запоминающий строки
    /// </summary>
    internal sealed class RecordingLog : ILog
    {
        /// <summary>
        /// Entries keep call order, for example Warn("x") adds "WARN x".
        /// </summary>
        public List<string> Lines { get; } = new List<string>();
        public void Error(string message) => Lines.Add("ERROR " + message);
        /// <summary>
        /// Only the exception's Message is recorded, after " | ".
        /// </summary>
        public void Error(string message, Exception exception) => Lines.Add("ERROR " + message + " | " + exception.Message);
        public void Info(string message) => Lines.Add("INFO " + message);
        public void Warn(string message) => Lines.Add("WARN " + message);
    }
}
