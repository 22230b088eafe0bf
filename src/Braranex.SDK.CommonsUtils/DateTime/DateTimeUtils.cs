using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Provide methods for handling datetravel.
    /// </summary>
    static public class DateTimeUtils
    {
        /// <summary>
        /// Parse the specified string into a nullable datetime following the 
        /// staring format and using the specified provider.
        /// </summary>
        /// <param name="s">The string to parse</param>
        /// <param name="format">The nuilable datetime format</param>
        /// <param name="provider">The provider used to parse datetime</param>
        /// <returns>Return the nullable datetime pared</returns>
        static public DateTime? NullableParseExact(string s, string format, IFormatProvider provider)
        {
            if (s.IsEmpty())
                return null;

            DateTime dt;
            bool parsed =
            DateTime.TryParseExact(s, format, provider, DateTimeStyles.None, out dt);
            if (parsed)
                return dt;

            throw new ArgumentException("Invalid datetime format");
        }

        /// <summary>
        /// Get a range array of dates contained in the two specified dates
        /// </summary>
        /// <param name="startDate">The start date of array</param>
        /// <param name="endDate">The end date of array</param>
        /// <returns>Return an array of dates starting with the specified start date and ending with the end date.</returns>
        static public DateTime[] GetRangeAsDaysArray(DateTime startDate, DateTime endDate)
        {
            var dates = new List<DateTime>();
            var step = (startDate.CompareTo(endDate) < 0) ? 1 : -1;

            var curr = startDate;

            if (step == 1)
            {
                while (curr.CompareTo(endDate) <= 0)
                {
                    dates.Add(curr);
                    curr = curr.AddDays(step);
                }
            }
            else
            {
                while (curr.CompareTo(endDate) >= 0)
                {
                    dates.Add(curr);
                    curr = curr.AddDays(step);
                }
            }

            return dates.ToArray();
        }
    }
}
