/*
 * Declares a minimal abstract TraceListener and a console implementation of it. Every call funnels
 * into Write(message, category), and the one-argument forms pass an empty category. Output is
 * prefixed, so WriteLine("x", "net") prints "T:net: x" plus a newline, and WriteLine("x") prints
 * "T:: x".
 */
using System;

namespace System.Diagnostics
{
    public abstract class TraceListener
    {
        public abstract void Write(string Message);

        public abstract void Write(string Message, string Category);

        public abstract void WriteLine(string Message);

        public abstract void WriteLine(string Message, string Category);
    }
}

namespace HtmlAgilityPack
{
    internal class HtmlConsoleListener : System.Diagnostics.TraceListener
    {
        public override void Write(string Message)
        {
            Write(Message, "");
        }

        public override void Write(string Message, string Category)
        {

            Console.Write("T:" + Category + ": " + Message);
        }

        public override void WriteLine(string Message)
        {
            Write(Message + "\n");
        }

        public override void WriteLine(string Message, string Category)
        {
            Write(Message + "\n", Category);
        }
    }
}
