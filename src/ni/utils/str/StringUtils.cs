/*
 * Formats numbers as text the same way whatever the machine's culture.
 */
using System.Globalization;

namespace ni.utils.str
{
    public static class StringUtils
    {
        public static string formatInt(int value) => value.ToString(CultureInfo.InvariantCulture);

        // "mm:ss"
        public static string millisecondsToMMSSTimeString(int milliseconds)
        {
            // Seconds are truncated: 125999 ms is 125 s, giving "02:05". Minutes are not capped at
            // 59, so 3600000 ms gives "60:00".
            var seconds = milliseconds / 1000;
            return (seconds / 60).ToString("00", CultureInfo.InvariantCulture) + ":" + (seconds % 60).ToString("00", CultureInfo.InvariantCulture);
        }
    }
}
