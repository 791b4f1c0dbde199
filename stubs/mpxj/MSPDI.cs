// Stands in for MPXJ's MS Project XML (MSPDI) reader and writer: the tasks, their tree and links,
// the resources, the assignments and the calendars, in the published schema's order and formats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace net.sf.mpxj.mspdi
{
    /// <summary>
    /// Reads and writes MS Project XML with LINQ to XML and XmlWriter. The reader loads calendars
    /// first, so that the project, each resource and each base-calendar link can find its calendar
    /// by UID. It then reads tasks, linking predecessors and rebuilding the outline tree only once
    /// every task is in, and after that resources and assignments. The writer emits the project
    /// fields, then calendars, tasks, resources and assignments in that order. Both sides share the
    /// namespace, date format and lag-format table held here.
    /// </summary>
    internal static class Mspdi
    {
        internal const string m_namespace = "http://schemas.microsoft.com/project";
        internal const string m_dateFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// LagFormat numbers of minutes, hours, days, weeks and months; one more is the elapsed
        /// form of each, and 32 more the estimated form.
        /// </summary>
        internal static readonly int[] m_lagFormats = { 3, 5, 7, 9, 11 };
        internal static readonly double[] m_elapsedMinutes = { 1, 60, 1440, 10080, 43200 };
    }

    internal class MSPDIReader : reader.ProjectReader
    {
        private XNamespace m_ns;

        public ProjectFile read(string name)
        {
            XElement project = XDocument.Load(name).Root;
            // A root that is not Project gives FormatException here, and a malformed file gives
            // whatever XDocument.Load throws; MPXJ's reader reports such failures as MPXJException
            // instead.
            if (project.Name.LocalName != "Project")
            {
                throw new FormatException("The file " + name + " is not an MS Project XML file");
            }
            m_ns = project.Name.Namespace;
            ProjectFile file = new ProjectFile();

            Dictionary<int, ProjectCalendar> calendars = ReadCalendars(project, file);
            ProjectCalendar projectCalendar;
            int? calendarUID = Int(project, "CalendarUID");
            if (calendarUID.HasValue && calendars.TryGetValue(calendarUID.Value, out projectCalendar))
            {
                file.m_calendar = projectCalendar;
            }
            if (file.m_calendar == null)
            {
                file.addDefaultBaseCalendar();
            }

            ReadTasks(project, file);

            foreach (XElement r in Children(project, "Resources", "Resource"))
            {
                Resource resource = file.addResource();
                resource.m_uniqueID = new java.lang.Integer(Int(r, "UID") ?? 0);
                resource.m_id = Int(r, "ID") ?? 0;
                resource.m_name = Value(r, "Name");
                resource.m_notes = Value(r, "Notes");
                resource.m_cost = new java.lang.Double(Number(r, "Cost"));
                resource.m_overtimeCost = new java.lang.Double(Number(r, "OvertimeCost"));
                resource.m_costPerUse = new java.lang.Double(Number(r, "CostPerUse"));
                int? resourceCalendarUID = Int(r, "CalendarUID");
                if (resourceCalendarUID.HasValue)
                {
                    calendars.TryGetValue(resourceCalendarUID.Value, out resource.m_calendar);
                }
            }

            // MS Project writes -65535 as the resource of a task that has none; such assignments,
            // and any to a resource that the file does not hold, are left out.
            foreach (XElement a in Children(project, "Assignments", "Assignment"))
            {
                Task task = file.getTaskByUniqueID(new java.lang.Integer(Int(a, "TaskUID") ?? -1));
                java.lang.Integer resourceUID = new java.lang.Integer(Int(a, "ResourceUID") ?? -65535);
                if (task == null || file.getResourceByUniqueID(resourceUID) == null)
                {
                    continue;
                }
                ResourceAssignment assignment = task.addResourceAssignment();
                assignment.m_resourceUniqueID = resourceUID;
                assignment.m_units = new java.lang.Double(Number(a, "Units") * 100);
                assignment.m_start = Date(a, "Start");
                assignment.m_finish = Date(a, "Finish");
            }
            return file;
        }

        private Dictionary<int, ProjectCalendar> ReadCalendars(XElement project, ProjectFile file)
        {
            Dictionary<int, ProjectCalendar> calendars = new Dictionary<int, ProjectCalendar>();
            Dictionary<ProjectCalendar, int> baseUIDs = new Dictionary<ProjectCalendar, int>();
            foreach (XElement c in Children(project, "Calendars", "Calendar"))
            {
                ProjectCalendar calendar = file.AddCalendar(Value(c, "Name"));
                calendar.m_uniqueID = new java.lang.Integer(Int(c, "UID") ?? 0);
                calendars[calendar.m_uniqueID.intValue()] = calendar;
                baseUIDs[calendar] = Int(c, "BaseCalendarUID") ?? -1;

                List<XElement> exceptions = new List<XElement>();
                for (int i = 0; i < 7; i++)
                {
                    calendar.m_default[i] = true;
                }
                foreach (XElement day in Children(c, "WeekDays", "WeekDay"))
                {
                    int type = Int(day, "DayType") ?? -1;
                    if (type == 0)
                    {
                        exceptions.Add(day);
                    }
                    else if (type >= 1 && type <= 7)
                    {
                        calendar.m_default[type - 1] = false;
                        calendar.m_hours[type - 1] = (Value(day, "DayWorking") == "1") ? Hours(day) : null;
                    }
                }
                // Files from MS Project 2007 on list the exceptions again in their own element.
                if (c.Element(m_ns + "Exceptions") != null)
                {
                    exceptions = new List<XElement>(Children(c, "Exceptions", "Exception"));
                }
                foreach (XElement e in exceptions)
                {
                    XElement period = e.Element(m_ns + "TimePeriod");
                    ProjectCalendarException exception = calendar.addCalendarException();
                    exception.setFromDate(Date(period, "FromDate"));
                    exception.setToDate(Date(period, "ToDate"));
                    exception.setWorking(Value(e, "DayWorking") == "1");
                }
            }
            foreach (KeyValuePair<ProjectCalendar, int> pair in baseUIDs)
            {
                calendars.TryGetValue(pair.Value, out pair.Key.m_baseCalendar);
            }
            return calendars;
        }

        private ProjectCalendarHours Hours(XElement day)
        {
            XElement times = day.Element(m_ns + "WorkingTimes");
            if (times == null)
            {
                return ProjectCalendar.StandardHours();
            }
            ProjectCalendarHours hours = new ProjectCalendarHours();
            foreach (XElement time in times.Elements(m_ns + "WorkingTime"))
            {
                hours.addRange(DateRange.OfTimes(TimeSpan.Parse(Value(time, "FromTime"), CultureInfo.InvariantCulture),
                    TimeSpan.Parse(Value(time, "ToTime"), CultureInfo.InvariantCulture)));
            }
            return hours;
        }

        private void ReadTasks(XElement project, ProjectFile file)
        {
            List<KeyValuePair<Task, XElement>> links = new List<KeyValuePair<Task, XElement>>();
            foreach (XElement t in Children(project, "Tasks", "Task"))
            {
                if (Value(t, "IsNull") == "1")
                {
                    continue;
                }
                // Only the UID, outline level, name, notes, start, finish, milestone flag, percent
                // complete, priority and links are read here. MPXJ's reader also reads the
                // duration, actual dates and constraints, which the writer below emits, so those
                // values are lost when a file is read back.
                Task task = file.addTask();
                task.m_uniqueID = new java.lang.Integer(Int(t, "UID") ?? 0);
                int? outlineLevel = Int(t, "OutlineLevel");
                task.m_outlineLevel = outlineLevel.HasValue ? new java.lang.Integer(outlineLevel.Value) : null;
                task.m_name = Value(t, "Name");
                task.m_notes = Value(t, "Notes");
                task.m_start = Date(t, "Start");
                task.m_finish = Date(t, "Finish");
                task.m_milestone = Value(t, "Milestone") == "1";
                task.m_percentageComplete = new java.lang.Double(Number(t, "PercentComplete"));
                task.m_priority = Priority.getInstance(Int(t, "Priority") ?? 500);
                foreach (XElement link in t.Elements(m_ns + "PredecessorLink"))
                {
                    links.Add(new KeyValuePair<Task, XElement>(task, link));
                }
            }
            foreach (KeyValuePair<Task, XElement> link in links)
            {
                Task predecessor = file.getTaskByUniqueID(new java.lang.Integer(Int(link.Value, "PredecessorUID") ?? -1));
                if (predecessor != null)
                {
                    link.Key.addPredecessor(predecessor, RelationType.getInstance(Int(link.Value, "Type") ?? 1),
                        Lag(Int(link.Value, "LinkLag") ?? 0, Int(link.Value, "LagFormat") ?? 7));
                }
            }
            file.BuildTree();
        }

        /// <summary>
        /// LinkLag counts tenths of a minute; the lag comes back in the unit that LagFormat names.
        /// </summary>
        private static Duration Lag(int tenths, int format)
        {
            int plain = (format >= 35) ? format - 32 : format;
            bool elapsed = (plain % 2 == 0);
            int index = Array.IndexOf(Mspdi.m_lagFormats, elapsed ? plain - 1 : plain);
            if (index < 0)
            {
                return Duration.getInstance(tenths / 10.0 / TimeUnit.DAYS.m_minutes, TimeUnit.DAYS);
            }
            TimeUnit unit = TimeUnit.m_all[index];
            double minutes = elapsed ? Mspdi.m_elapsedMinutes[index] : unit.m_minutes;
            return Duration.getInstance(tenths / 10.0 / minutes, unit);
        }

        private IEnumerable<XElement> Children(XElement parent, string list, string item)
        {
            return parent.Elements(m_ns + list).Elements(m_ns + item);
        }

        /// <summary>
        /// The text of a child element, or null where it is missing or empty.
        /// </summary>
        private string Value(XElement parent, string name)
        {
            XElement element = (parent == null) ? null : parent.Element(m_ns + name);
            return (element == null || element.Value.Length == 0) ? null : element.Value;
        }

        private int? Int(XElement parent, string name)
        {
            string value = Value(parent, name);
            return (value == null) ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture);
        }

        private double Number(XElement parent, string name)
        {
            string value = Value(parent, name);
            return (value == null) ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        private java.util.Date Date(XElement parent, string name)
        {
            string value = Value(parent, name);
            return (value == null) ? null : java.util.Date.FromDateTime(DateTime.Parse(value, CultureInfo.InvariantCulture));
        }
    }

    internal class MSPDIWriter : writer.ProjectWriter
    {
        private XmlWriter m_writer;

        public void write(ProjectFile projectFile, string name)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (m_writer = XmlWriter.Create(name, settings))
            {
                m_writer.WriteStartDocument(true);
                m_writer.WriteStartElement("Project", Mspdi.m_namespace);
                // SaveVersion is fixed at 12 here whatever the project holds, where MPXJ's writer
                // takes the version from its own setting.
                Element("SaveVersion", "12");
                Task first = (projectFile.m_allTasks.size() > 0) ? (Task)projectFile.m_allTasks.get(0) : null;
                if (first != null)
                {
                    Element("Name", first.m_name);
                }
                Element("ScheduleFromStart", "1");
                Element("StartDate", (first == null) ? null : first.m_start);
                if (projectFile.m_calendar != null)
                {
                    Element("CalendarUID", projectFile.m_calendar.m_uniqueID.intValue());
                }
                // Minutes per day and per week and days per month are fixed at 480, 2400 and 20
                // here; MPXJ's writer takes them from the project's properties.
                Element("MinutesPerDay", "480");
                Element("MinutesPerWeek", "2400");
                Element("DaysPerMonth", "20");

                m_writer.WriteStartElement("Calendars");
                foreach (ProjectCalendar calendar in projectFile.m_calendars)
                {
                    WriteCalendar(calendar);
                }
                m_writer.WriteEndElement();

                m_writer.WriteStartElement("Tasks");
                for (int i = 0; i < projectFile.m_allTasks.size(); i++)
                {
                    WriteTask((Task)projectFile.m_allTasks.get(i), i);
                }
                m_writer.WriteEndElement();

                m_writer.WriteStartElement("Resources");
                for (int i = 0; i < projectFile.m_resources.size(); i++)
                {
                    Resource resource = (Resource)projectFile.m_resources.get(i);
                    m_writer.WriteStartElement("Resource");
                    Element("UID", resource.m_uniqueID.intValue());
                    Element("ID", i + 1);
                    Element("Name", resource.m_name);
                    Element("MaxUnits", resource.m_maxUnits.doubleValue() / 100);
                    Element("Cost", resource.m_cost.doubleValue());
                    Element("OvertimeCost", resource.m_overtimeCost.doubleValue());
                    Element("CostPerUse", resource.m_costPerUse.doubleValue());
                    if (resource.m_calendar != null)
                    {
                        Element("CalendarUID", resource.m_calendar.m_uniqueID.intValue());
                    }
                    Element("Notes", resource.m_notes);
                    m_writer.WriteEndElement();
                }
                m_writer.WriteEndElement();

                m_writer.WriteStartElement("Assignments");
                for (int i = 0; i < projectFile.m_assignments.size(); i++)
                {
                    ResourceAssignment assignment = (ResourceAssignment)projectFile.m_assignments.get(i);
                    m_writer.WriteStartElement("Assignment");
                    Element("UID", i + 1);
                    Element("TaskUID", assignment.m_task.m_uniqueID.intValue());
                    Element("ResourceUID", assignment.m_resourceUniqueID.intValue());
                    Element("Finish", assignment.m_finish);
                    Element("RemainingWork", IsoDuration(assignment.m_remainingWork));
                    Element("Start", assignment.m_start);
                    Element("Units", assignment.m_units.doubleValue() / 100);
                    m_writer.WriteEndElement();
                }
                m_writer.WriteEndElement();

                m_writer.WriteEndElement();
                m_writer.WriteEndDocument();
            }
        }

        private void WriteCalendar(ProjectCalendar calendar)
        {
            m_writer.WriteStartElement("Calendar");
            Element("UID", calendar.m_uniqueID.intValue());
            Element("Name", calendar.m_name);
            Element("IsBaseCalendar", (calendar.m_baseCalendar == null) ? "1" : "0");
            Element("BaseCalendarUID", (calendar.m_baseCalendar == null) ? -1 : calendar.m_baseCalendar.m_uniqueID.intValue());
            m_writer.WriteStartElement("WeekDays");
            for (int i = 0; i < 7; i++)
            {
                if (calendar.m_default[i])
                {
                    continue;
                }
                ProjectCalendarHours hours = calendar.m_hours[i];
                bool working = (hours != null && hours.getRangeCount() > 0);
                m_writer.WriteStartElement("WeekDay");
                Element("DayType", i + 1);
                Element("DayWorking", working ? "1" : "0");
                if (working)
                {
                    m_writer.WriteStartElement("WorkingTimes");
                    foreach (DateRange range in hours.m_ranges)
                    {
                        m_writer.WriteStartElement("WorkingTime");
                        Element("FromTime", DateRange.TimeOfDay(range.getStart()).ToString("hh\\:mm\\:ss"));
                        Element("ToTime", DateRange.TimeOfDay(range.getEnd()).ToString("hh\\:mm\\:ss"));
                        m_writer.WriteEndElement();
                    }
                    m_writer.WriteEndElement();
                }
                m_writer.WriteEndElement();
            }
            foreach (ProjectCalendarException exception in calendar.m_exceptions.m_items)
            {
                m_writer.WriteStartElement("WeekDay");
                Element("DayType", 0);
                Element("DayWorking", exception.getWorking() ? "1" : "0");
                m_writer.WriteStartElement("TimePeriod");
                Element("FromDate", exception.getFromDate());
                Element("ToDate", exception.getToDate());
                m_writer.WriteEndElement();
                m_writer.WriteEndElement();
            }
            m_writer.WriteEndElement();
            m_writer.WriteEndElement();
        }

        private void WriteTask(Task task, int id)
        {
            m_writer.WriteStartElement("Task");
            Element("UID", task.m_uniqueID.intValue());
            Element("ID", id);
            Element("Name", task.m_name);
            Element("OutlineLevel", task.Level());
            Element("Priority", task.m_priority.getValue());
            Element("Start", task.m_start);
            Element("Finish", task.m_finish);
            if (task.m_duration != null)
            {
                Element("Duration", IsoDuration(task.m_duration));
                // DurationFormat is always 7 here whatever the duration's unit, while MPXJ's
                // writer derives it from that unit.
                Element("DurationFormat", 7);
            }
            Element("Milestone", task.m_milestone ? "1" : "0");
            Element("PercentComplete", (int)Math.Round(task.m_percentageComplete.doubleValue()));
            Element("ActualStart", task.m_actualStart);
            Element("ActualFinish", task.m_actualFinish);
            if (task.m_constraintType != null)
            {
                Element("ConstraintType", task.m_constraintType.m_value);
            }
            Element("ConstraintDate", task.m_constraintDate);
            Element("Notes", task.m_notes);
            foreach (Relation relation in task.m_predecessors.m_items)
            {
                Duration lag = relation.getLag();
                int index = Array.IndexOf(TimeUnit.m_all, lag.getUnits());
                m_writer.WriteStartElement("PredecessorLink");
                Element("PredecessorUID", relation.getTargetTask().m_uniqueID.intValue());
                Element("Type", relation.getType().getValue());
                Element("LinkLag", (int)Math.Round(lag.Minutes() * 10));
                Element("LagFormat", (index < Mspdi.m_lagFormats.Length) ? Mspdi.m_lagFormats[index] : 7);
                m_writer.WriteEndElement();
            }
            m_writer.WriteEndElement();
        }

        /// <summary>
        /// A duration as the schema writes it, such as PT16H0M0S for two days of 480 minutes.
        /// </summary>
        private static string IsoDuration(Duration duration)
        {
            if (duration == null)
            {
                return null;
            }
            long seconds = (long)Math.Round(duration.Minutes() * 60);
            return string.Format(CultureInfo.InvariantCulture, "PT{0}H{1}M{2}S", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        private void Element(string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                m_writer.WriteElementString(name, Mspdi.m_namespace, value);
            }
        }

        private void Element(string name, double value)
        {
            Element(name, value.ToString(CultureInfo.InvariantCulture));
        }

        private void Element(string name, java.util.Date value)
        {
            Element(name, (value == null) ? null : value.ToDateTime().ToString(Mspdi.m_dateFormat, CultureInfo.InvariantCulture));
        }
    }
}
