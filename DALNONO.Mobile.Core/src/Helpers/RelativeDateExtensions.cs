/*
 * Turns dates into short English display strings: how long ago a moment was, an age in years, and
 * a birthday line that calls out today and the past four days. Birthday text arrives as yyyyMMdd
 * and is parsed by GetBirthdayDateDateTimeFormat before the other helpers use it.
 */
using System;
using System.Globalization;

namespace DALNONO.Mobile.Core.Helpers
{
    public static class RelativeDateExtensions
    {
        public static string ToRelative(this DateTime date)
        {
            // Measured against local now. A future date gives a negative delta and so reads "Now".
            TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - date.Ticks);
            double delta = ts.TotalSeconds;

            if (delta < 30)
            {
                return "Now";
            }
            if (delta < 60)
            {
                return ts.Seconds + " seconds ago";
            }
            if (delta < 120)
            {
                return "a minute ago";
            }
            // Under 45 minutes (2700 s) shows whole minutes, and 45 to 90 minutes reads "an hour
            // ago".
            if (delta < 2700)
            {
                return ts.Minutes + " minutes ago";
            }
            if (delta < 5400)
            {
                return "an hour ago";
            }
            // From 90 minutes up to one day, ts.Hours gives whole hours, 1 to 23.
            if (delta < 86400)
            {
                return ts.Hours + " hours ago";
            }
            if (delta < 2592000)
            {
                return ts.Days + " days ago";
            }
            // 2592000 s is 30 days and 31104000 s is 360 days. In this range months are whole
            // 30-day blocks, e.g. 75 days gives Floor(75/30) = 2, "2 months ago".
            if (delta < 31104000)
            {
                int months = Convert.ToInt32(Math.Floor((double)ts.Days / 30));
                return months > 1 ? months + " months ago" : "1 month ago";
            }
            // Beyond 360 days, years are whole 365-day blocks, so every span from 360 to 729 days
            // reads "1 year ago".
            int years = Convert.ToInt32(Math.Floor((double)ts.Days / 365));
            return years > 1 ? years + " years ago" : "1 year ago";
        }

        public static string ToRelativeFromText(this string date)
        {
            if (DateTime.TryParse(date, out var dt))
            {
                return dt.ToRelative();
            }
            // Text that does not parse yields the literal "error", not an exception.
            return "error";
        }

        public static string CalculateAge(this DateTime dateOfBirth, bool birthdayToday = false)
        {
            int age = 0;
            var dateNow = DateTime.Now;
            age = dateNow.Year - dateOfBirth.Year;
            // First subtracts one if this year's birthday is still ahead, giving completed years.
            // Unless birthdayToday is set, one more is added, so the default result is the age
            // being reached next. E.g. born in June, asked in March at year difference 24: 24
            // becomes 23, then 24.
            if (dateOfBirth.Date > dateNow.AddYears(-age)) age--;
            if (!birthdayToday) age++;
            return age.ToString();
        }

        public static string GetBirthdayDateAndAgeStringFormant(this string dateOfBirth)
        {
            var dateNow = DateTime.Now;
            var dateOfBirthDT = dateOfBirth.GetBirthdayDateDateTimeFormat();
            // Both today and the birthday are moved into 2012, a leap year, so 29 February parses
            // and the comparisons ignore the real year.
            var todayInFixedYear = DateTime.ParseExact($"{dateNow:dd}/{dateNow:MM}/{2012}", "dd/MM/yyyy", CultureInfo.InvariantCulture);

            if (dateOfBirthDT.HasValue == true)
            {
                var birthdayInFixedYear = DateTime.ParseExact($"{dateOfBirthDT?.ToString("dd")}/{dateOfBirthDT?.ToString("MM")}/{2012}", "dd/MM/yyyy", CultureInfo.InvariantCulture);
                if (dateOfBirthDT?.Month == dateNow.Month && dateOfBirthDT?.Day == dateNow.Day)
                {
                    return $"Today, {dateOfBirthDT?.Day} {dateOfBirthDT?.ToString("MMMM", CultureInfo.InvariantCulture)} • {dateOfBirthDT?.CalculateAge(true)} years";
                }
                // Birthdays one to four days back get "Yesterday" or "N days ago". The window does
                // not cross New Year: a 31 December birthday seen on 2 January compares as later
                // in 2012 and falls to the plain form.
                if (birthdayInFixedYear.Date < todayInFixedYear.Date && birthdayInFixedYear.Date >= todayInFixedYear.AddDays(-4).Date)
                {
                    var days = (todayInFixedYear.Date - birthdayInFixedYear.Date);

                    return $"{(days.Days == 1 ? "Yesterday," : days.Days + " days ago,")} {dateOfBirthDT?.Day} {dateOfBirthDT?.ToString("MMMM", CultureInfo.InvariantCulture)} • {dateOfBirthDT?.CalculateAge(true)} years";
                }
                else
                {
                    return $"{dateOfBirthDT?.Day} {dateOfBirthDT?.ToString("MMMM", CultureInfo.InvariantCulture)} • {dateOfBirthDT?.CalculateAge()} years";
                }
            }
            else
            {
                // Missing or malformed birthday text gives an empty string.
                return string.Empty;
            }
        }

        public static DateTime? GetBirthdayDateDateTimeFormat(this string dateOfBirth)
        {
            if (string.IsNullOrWhiteSpace(dateOfBirth) == false && DateTime.TryParseExact(dateOfBirth, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dobResult))
            {
                return dobResult;
            }
            return null;
        }
    }
}
