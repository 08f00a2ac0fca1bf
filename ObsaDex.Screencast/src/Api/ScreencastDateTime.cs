/*
 * Converts between DateTime and one fixed text form, month/day/year followed by a 12-hour time
 * with seconds and AM or PM; a null or empty string parses to DateTime.MinValue.
 */
using System;
using System.Globalization;

namespace ObsaDex.Screencast.Api
{
    internal static class ScreencastDateTime
    {
        static readonly DateTimeFormatInfo ScreencastDateTimeFormatInfo = new DateTimeFormatInfo()
                {ShortDatePattern = "M/d/yyyy", LongTimePattern = "h:mm:ss tt",  };

        public static DateTime ParseDateTime(string timeString)
        {
            if (string.IsNullOrEmpty(timeString))
                return DateTime.MinValue;
            // "G" joins ShortDatePattern and LongTimePattern with a space; text that doesn't match
            // exactly throws FormatException.
            return DateTime.ParseExact(timeString, "G", ScreencastDateTimeFormatInfo);
        }

        public static string ToString(DateTime dateTime)
        {
            return dateTime.ToString(ScreencastDateTimeFormatInfo);
        }
    }
}
