using System;
using System.Diagnostics;
using System.Text;

namespace ZenvaLix.Tests
{
    /// <summary>What the program logs (its log goes to Trace, through the host's log) while this listener is in place.</summary>
    public class Log : TraceListener
    {
        private readonly StringBuilder _text = new StringBuilder();

        public Log()
        {
            Trace.Listeners.Add(this);
        }

        public string Text => _text.ToString();

        public override void Write(string message) => _text.Append(message);
        public override void WriteLine(string message) => _text.AppendLine(message);

        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }
}
