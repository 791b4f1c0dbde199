// Stands in for the Java types that MPXJ for .NET brings with it (java.util.Date, java.util.List,
// java.lang.Number, java.lang.Integer, java.lang.Double), which no registry here serves. It holds
// just the members that ConvertManager calls, and what the readers and writers beside it need.
using System;

namespace java.util
{
    /// <summary>
    /// Milliseconds since 1970-01-01 00:00 of the wall clock, with no time zone.
    /// </summary>
    public class Date
    {
        private static readonly long m_epochTicks = new DateTime(1970, 1, 1).Ticks;

        private readonly long m_time;

        public Date()
            : this((DateTime.Now.Ticks - m_epochTicks) / TimeSpan.TicksPerMillisecond)
        {
        }

        public Date(long time)
        {
            m_time = time;
        }

        public long getTime()
        {
            return m_time;
        }

        internal static Date FromDateTime(DateTime value)
        {
            return new Date((value.Ticks - m_epochTicks) / TimeSpan.TicksPerMillisecond);
        }

        internal DateTime ToDateTime()
        {
            return new DateTime(m_epochTicks + m_time * TimeSpan.TicksPerMillisecond);
        }
    }

    /// <summary>
    /// An ordered list of objects, read by index.
    /// </summary>
    public class List
    {
        internal readonly System.Collections.Generic.List<object> m_items = new System.Collections.Generic.List<object>();

        public int size()
        {
            return m_items.Count;
        }

        public object get(int index)
        {
            return m_items[index];
        }
    }
}

namespace java.lang
{
    public abstract class Number
    {
        public abstract double doubleValue();
    }

    public class Integer : Number
    {
        private readonly int m_value;

        public Integer(int value)
        {
            m_value = value;
        }

        public int intValue()
        {
            return m_value;
        }

        public override double doubleValue()
        {
            return m_value;
        }
    }

    public class Double : Number
    {
        private readonly double m_value;

        public Double(double value)
        {
            m_value = value;
        }

        public override double doubleValue()
        {
            return m_value;
        }
    }
}
