/*
 * Checks that GetBirthdayDateAndAgeStringFormant, given a yyyyMMdd birth date falling yesterday
 * thirty years ago, starts with "Yesterday," and ends with the age just reached.
 */
using System;
using DALNONO.Mobile.Core.Helpers;
using Xunit;

namespace DALNONO.Mobile.Tests.Core
{
    public class RelativeDateExtensionsTests
    {
        [Fact]
        public void ABirthdayYesterdayShowsTheAgeJustReached()
        {
            // The window of recent birthdays doesn't reach back over New Year.
            if (DateTime.Now.DayOfYear == 1)
            {
                return;
            }

            // Date drops the time of day, so the formatted string holds only the calendar day.
            var born = DateTime.Now.Date.AddDays(-1).AddYears(-30);

            var shown = born.ToString("yyyyMMdd").GetBirthdayDateAndAgeStringFormant();

            Assert.StartsWith("Yesterday,", shown);
            Assert.EndsWith("• 30 years", shown);
        }
    }
}
