// Stands in for MPXJ's value types (net.sf.mpxj): durations and their units, link types,
// priorities and constraint types, with just the members that ConvertManager calls.
using System;

namespace net.sf.mpxj
{
    /// <summary>
    /// A time unit. ToString gives its abbreviation: "m", "h", "d", "w", "mo" or "y".
    /// </summary>
    public class TimeUnit
    {
        internal static readonly TimeUnit MINUTES = new TimeUnit("m", 1);
        internal static readonly TimeUnit HOURS = new TimeUnit("h", 60);
        public static readonly TimeUnit DAYS = new TimeUnit("d", 480);
        internal static readonly TimeUnit WEEKS = new TimeUnit("w", 2400);
        internal static readonly TimeUnit MONTHS = new TimeUnit("mo", 9600);
        internal static readonly TimeUnit YEARS = new TimeUnit("y", 115200);

        internal static readonly TimeUnit[] m_all = { MINUTES, HOURS, DAYS, WEEKS, MONTHS, YEARS };

        private readonly string m_name;

        /// <summary>
        /// Working minutes in one unit, at 480 minutes a day, 5 days a week and 20 days a month.
        /// </summary>
        internal readonly double m_minutes;

        private TimeUnit(string name, double minutes)
        {
            m_name = name;
            m_minutes = minutes;
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    public class Duration
    {
        private readonly double m_duration;
        private readonly TimeUnit m_units;

        private Duration(double duration, TimeUnit units)
        {
            m_duration = duration;
            m_units = units;
        }

        public static Duration getInstance(double duration, TimeUnit units)
        {
            return new Duration(duration, units);
        }

        public double getDuration()
        {
            return m_duration;
        }

        public TimeUnit getUnits()
        {
            return m_units;
        }

        internal double Minutes()
        {
            return m_duration * m_units.m_minutes;
        }
    }

    /// <summary>
    /// MS Project's link types: 0 finish-finish, 1 finish-start, 2 start-finish, 3 start-start.
    /// </summary>
    public class RelationType
    {
        internal static readonly string[] m_names = { "FF", "FS", "SF", "SS" };

        private readonly int m_value;

        private RelationType(int value)
        {
            m_value = value;
        }

        public static RelationType getInstance(int value)
        {
            if (value < 0 || value >= m_names.Length)
            {
                throw new ArgumentOutOfRangeException("value", value, "Unknown relation type");
            }
            return new RelationType(value);
        }

        public int getValue()
        {
            return m_value;
        }
    }

    /// <summary>
    /// MS Project's priority number, from 0 to 1000.
    /// </summary>
    public class Priority
    {
        private readonly int m_value;

        private Priority(int value)
        {
            m_value = value;
        }

        public static Priority getInstance(int value)
        {
            return new Priority(value);
        }

        public int getValue()
        {
            return m_value;
        }
    }

    public class ConstraintType
    {
        public static readonly ConstraintType START_NO_EARLIER_THAN = new ConstraintType(4, "Start No Earlier Than");

        /// <summary>
        /// The number that MS Project XML stores, and the name that MPX stores.
        /// </summary>
        internal readonly int m_value;
        internal readonly string m_name;

        private ConstraintType(int value, string name)
        {
            m_value = value;
            m_name = name;
        }
    }
}
