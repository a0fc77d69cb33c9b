/*
 * Each helper calls a native getter delegate and converts its raw result; the cached variants fill
 * a field the caller owns, by ref, only while that field still holds its empty mark.
 * FormatException builds a single text report of an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace UnityPlugin
{
    /// <summary>
    /// Turns what native getters return into managed values: UTF-16 strings, FILETIME dates and
    /// 100-nanosecond spans.
    /// </summary>
    public static class Utils
    {
        public delegate IntPtr GetStringDelegate();

        public delegate UInt64 GetUInt64Delegate();

        public delegate Int64 GetInt64Delegate();

        public static string MarshalString(GetStringDelegate getter)
        {
            return Marshal.PtrToStringUni(getter());
        }

        public static string MarshalCachedString(ref string cache, GetStringDelegate getter)
        {
            // Null is the not-yet-read mark, so a getter that returns a zero pointer, which
            // marshals as null, is called again on the next read.
            if (cache == null)
            {
                cache = MarshalString(getter);
            }
            return cache;
        }

        public static DateTime MarshalCachedDateTime(ref DateTime cache, GetUInt64Delegate getter)
        {
            // default(DateTime) marks an empty cache; FromFileTimeUtc never returns that value, so
            // the getter runs once, and a count above long.MaxValue turns negative in the cast and
            // makes FromFileTimeUtc throw.
            if (cache == default(DateTime))
            {
                cache = DateTime.FromFileTimeUtc((long)getter());
            }
            return cache;
        }

        public static TimeSpan MarshalTimeSpan(GetInt64Delegate getter)
        {
            // One tick is 100 nanoseconds: 3,000,000,000 from the getter gives 300 seconds.
            return TimeSpan.FromTicks(getter());
        }

        public static string FormatException(Exception e)
        {
            // A StackTrace of null adds nothing, so the text then ends with the line break.
            return e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace;
        }
    }
}
