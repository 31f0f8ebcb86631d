/*
 * A static Trace front that forwards every call to one HtmlConsoleListener, created when the type
 * is first used. All trace output therefore goes to the console in the "T:category: message" form.
 */
using HtmlAgilityPack;

namespace System.Diagnostics
{
    public class Trace
    {
        private static TraceListener _traceListener = new HtmlConsoleListener();

        public static void Write(string Message)
        {
            _traceListener.Write(Message);
        }

        public static void Write(string Message, string Category)
        {
            _traceListener.Write(Message, Category);
        }

        public static void WriteLine(string Message)
        {
            _traceListener.WriteLine(Message);
        }

        public static void WriteLine(string Message, string Category)
        {
            _traceListener.WriteLine(Message, Category);
        }
    }
}
