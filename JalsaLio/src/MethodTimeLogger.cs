/*
 * Static entry point taking a method, its elapsed milliseconds and a message.
 */
using System.Reflection;

namespace JalsaLio
{
    public static class MethodTimeLogger
    {
        public static void Log(MethodBase methodBase, long milliseconds, string message)
        {
        }
    }
}
