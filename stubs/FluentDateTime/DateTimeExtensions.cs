// Stand-in for the FluentDateTime package, which is not served here: only the members the code
// calls (MercadoCapitalBl), written from their callers.
using System;

namespace FluentDateTime
{
    public static class DateTimeExtensions
    {
        public static DateTime SetHour(this DateTime date, int hour) => new DateTime(date.Year, date.Month, date.Day, hour, date.Minute, date.Second, date.Millisecond, date.Kind);

        public static DateTime SetMinute(this DateTime date, int minute) => new DateTime(date.Year, date.Month, date.Day, date.Hour, minute, date.Second, date.Millisecond, date.Kind);

        public static DateTime SetSecond(this DateTime date, int second) => new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, second, date.Millisecond, date.Kind);

        public static DateTime SetMillisecond(this DateTime date, int millisecond) => new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, millisecond, date.Kind);

        /// <summary>Moves the date by that many working days, Saturdays and Sundays left out.</summary>
        public static DateTime AddBusinessDays(this DateTime date, int days)
        {
            var step = Math.Sign(days);
            for (var left = Math.Abs(days); left > 0;)
            {
                date = date.AddDays(step);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                {
                    left--;
                }
            }
            return date;
        }
    }
}
