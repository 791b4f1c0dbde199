// Stands in for MPXJ's calendar types (net.sf.mpxj), with just the members that ConvertManager
// calls.
using System;
using System.Collections.Generic;

namespace net.sf.mpxj
{
    public class ProjectCalendar
    {
        internal java.lang.Integer m_uniqueID;
        internal string m_name;
        internal ProjectCalendar m_baseCalendar;

        /// <summary>
        /// Sunday first; null for a day without working time, or one that inherits from the base
        /// calendar when its m_default entry is set.
        /// </summary>
        internal readonly ProjectCalendarHours[] m_hours = new ProjectCalendarHours[7];
        internal readonly bool[] m_default = new bool[7];
        internal readonly java.util.List m_exceptions = new java.util.List();

        /// <summary>
        /// The calendar's own array, so that an entry set to null stays null.
        /// </summary>
        public ProjectCalendarHours[] getHours()
        {
            return m_hours;
        }

        public java.util.List getCalendarExceptions()
        {
            return m_exceptions;
        }

        public java.lang.Integer getUniqueID()
        {
            return m_uniqueID;
        }

        public void setUniqueID(java.lang.Integer uniqueID)
        {
            m_uniqueID = uniqueID;
        }

        public ProjectCalendarException addCalendarException()
        {
            ProjectCalendarException exception = new ProjectCalendarException();
            m_exceptions.m_items.Add(exception);
            return exception;
        }

        public void setBaseCalendar(ProjectCalendar baseCalendar)
        {
            m_baseCalendar = baseCalendar;
        }

        /// <summary>
        /// A new hours entry without ranges for the day, in place of the one it had.
        /// </summary>
        public ProjectCalendarHours addCalendarHours(Day day)
        {
            ProjectCalendarHours hours = new ProjectCalendarHours();
            m_hours[day.m_value - 1] = hours;
            return hours;
        }

        public void setWorkingDay(Day day, DayType type)
        {
            m_default[day.m_value - 1] = (type == DayType.DEFAULT);
        }

        /// <summary>
        /// The standard working time, 08:00 to 12:00 and 13:00 to 17:00.
        /// </summary>
        internal static ProjectCalendarHours StandardHours()
        {
            ProjectCalendarHours hours = new ProjectCalendarHours();
            hours.addRange(DateRange.OfTimes(TimeSpan.FromHours(8), TimeSpan.FromHours(12)));
            hours.addRange(DateRange.OfTimes(TimeSpan.FromHours(13), TimeSpan.FromHours(17)));
            return hours;
        }
    }

    public class ProjectCalendarHours
    {
        internal readonly List<DateRange> m_ranges = new List<DateRange>();

        public int getRangeCount()
        {
            return m_ranges.Count;
        }

        public DateRange getRange(int index)
        {
            return m_ranges[index];
        }

        public void addRange(DateRange range)
        {
            m_ranges.Add(range);
        }
    }

    public class DateRange
    {
        private readonly java.util.Date m_start;
        private readonly java.util.Date m_end;

        public DateRange(java.util.Date start, java.util.Date end)
        {
            m_start = start;
            m_end = end;
        }

        public java.util.Date getStart()
        {
            return m_start;
        }

        public java.util.Date getEnd()
        {
            return m_end;
        }

        /// <summary>
        /// Times of day on 1970-01-01; an end at or before the start runs to the next day.
        /// </summary>
        internal static DateRange OfTimes(TimeSpan from, TimeSpan to)
        {
            if (to <= from)
            {
                to = to.Add(TimeSpan.FromDays(1));
            }
            return new DateRange(new java.util.Date((long)from.TotalMilliseconds), new java.util.Date((long)to.TotalMilliseconds));
        }

        internal static TimeSpan TimeOfDay(java.util.Date date)
        {
            return date.ToDateTime().TimeOfDay;
        }
    }

    public class ProjectCalendarException
    {
        private java.util.Date m_fromDate;
        private java.util.Date m_toDate;
        private bool m_working;

        public java.util.Date getFromDate()
        {
            return m_fromDate;
        }

        public void setFromDate(java.util.Date fromDate)
        {
            m_fromDate = fromDate;
        }

        public java.util.Date getToDate()
        {
            return m_toDate;
        }

        public void setToDate(java.util.Date toDate)
        {
            m_toDate = toDate;
        }

        public bool getWorking()
        {
            return m_working;
        }

        public void setWorking(bool working)
        {
            m_working = working;
        }
    }

    /// <summary>
    /// A day of the week, 1 for Sunday to 7 for Saturday.
    /// </summary>
    public class Day
    {
        internal readonly int m_value;

        private Day(int value)
        {
            m_value = value;
        }

        public static Day getInstance(int value)
        {
            if (value < 1 || value > 7)
            {
                throw new ArgumentOutOfRangeException("value", value, "Days run from 1 (Sunday) to 7");
            }
            return new Day(value);
        }
    }

    /// <summary>
    /// DEFAULT: the day takes its working time from the base calendar.
    /// </summary>
    public class DayType
    {
        public static readonly DayType DEFAULT = new DayType();

        private DayType()
        {
        }
    }
}
