/*
 * Writes an exception's stack trace, without its message, to a text writer and flushes it.
 */
using System;
using System.IO;

namespace translator.utils
{
    public class ExceptionUtils
    {
        public static void WriteStackTrace(Exception throwable, TextWriter stream)
        {
            stream.Write(throwable.StackTrace);
            stream.Flush();
        }
    }
}
