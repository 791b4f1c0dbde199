// Stands in for MPXJ's MPX reader and writer: MPX 4.0, the text format of numbered records, for
// the same data as the MS Project XML reader and writer beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace net.sf.mpxj.mpx
{
    /// <summary>
    /// Reads and writes MPX text files for a ProjectFile through the field tables in Mpx. The
    /// reader splits each line at the delimiter that the first line names in its fourth character.
    /// It acts on the lines in order, so hours, exception, note and assignment records attach to
    /// the calendar, resource or task read most recently before them. Predecessor links are
    /// gathered while reading and resolved only after every task has been read, so a link may name
    /// a task that comes later in the file. The writer writes, in order: the header and date
    /// settings, the base calendars, the project header, each resource with its note and calendar,
    /// and then each task with its note and assignments.
    /// </summary>
    internal static class Mpx
    {
        /// <summary>
        /// The task and resource fields that are read and written, by the numbers and the names that
        /// the numeric (41, 61) and text (40, 60) table definitions give them.
        /// </summary>
        internal static readonly int[] m_taskFields = { 1, 3, 40, 44, 50, 51, 58, 59, 68, 74, 81, 90, 91, 95, 98 };
        internal static readonly string[] m_taskFieldNames = { "Name", "Outline Level", "Duration", "% Complete", "Start",
            "Finish", "Actual Start", "Actual Finish", "Constraint Date", "Unique ID Predecessors", "Milestone", "ID",
            "Constraint Type", "Priority", "Unique ID" };
        internal static readonly int[] m_resourceFields = { 1, 40, 49, 41, 30, 44 };
        internal static readonly string[] m_resourceFieldNames = { "Name", "ID", "Unique ID", "Max Units", "Cost", "Cost Per Use" };

        internal const int TASK_PREDECESSORS = 70;

        /// <summary>
        /// Priorities by name, for 0, 100, 200, 300, 500, 600, 700, 800, 900 and 1000.
        /// </summary>
        internal static readonly string[] m_priorities = { "Lowest", "Very Low", "Lower", "Low", "Medium", "High", "Higher",
            "Very High", "Highest", "Do Not Level" };

        internal static int PriorityValue(int index)
        {
            return ((index < 4) ? index : index + 1) * 100;
        }

        /// <summary>
        /// A new line within a note is written as ASCII character 127.
        /// </summary>
        internal const char m_noteNewLine = (char)127;
    }

    internal class MPXReader : reader.ProjectReader
    {
        private char m_delimiter;
        private int m_dateOrder;
        private string m_amText = "AM";
        private string m_pmText = "PM";

        public ProjectFile read(string name)
        {
            string[] lines = File.ReadAllLines(name, Encoding.UTF8);
            if (lines.Length == 0 || !lines[0].StartsWith("MPX", StringComparison.Ordinal) || lines[0].Length < 4)
            {
                throw new FormatException("The file " + name + " is not an MPX file");
            }
            m_delimiter = lines[0][3];

            ProjectFile file = new ProjectFile();
            ProjectCalendar calendar = null;
            Resource resource = null;
            Task task = null;
            int[] resourceFields = new int[0];
            int[] taskFields = new int[0];
            string projectCalendarName = "Standard";
            Dictionary<int, Resource> resourcesByID = new Dictionary<int, Resource>();
            Dictionary<int, Task> tasksByID = new Dictionary<int, Task>();
            List<KeyValuePair<Task, string>> links = new List<KeyValuePair<Task, string>>();
            List<KeyValuePair<Task, string>> uniqueIDLinks = new List<KeyValuePair<Task, string>>();

            foreach (string line in lines)
            {
                List<string> f = Fields(line);
                // Only the record numbers in this switch are read, and all other records are
                // skipped. MPXJ's reader also reads records such as 10 and 11, the currency and
                // default settings, into the project properties.
                switch (f[0])
                {
                    case "12":
                        m_dateOrder = (int)Number(Field(f, 1));
                        m_amText = Field(f, 6);
                        m_pmText = Field(f, 7);
                        break;
                    case "20":
                        calendar = file.AddCalendar(Field(f, 1));
                        for (int day = 0; day < 7; day++)
                        {
                            string flag = Field(f, day + 2);
                            bool working = (flag.Length == 0) ? (day > 0 && day < 6) : (flag == "1");
                            calendar.m_hours[day] = working ? ProjectCalendar.StandardHours() : null;
                        }
                        break;
                    case "25":
                    case "56":
                        ReadHours(calendar, f);
                        break;
                    case "26":
                    case "57":
                        ReadException(calendar, f);
                        break;
                    case "30":
                        if (Field(f, 4).Length > 0)
                        {
                            projectCalendarName = Field(f, 4);
                        }
                        break;
                    case "40":
                        resourceFields = FieldNumbers(f, Mpx.m_resourceFieldNames, Mpx.m_resourceFields);
                        break;
                    case "41":
                    case "61":
                        int[] numbers = new int[f.Count - 1];
                        for (int i = 1; i < f.Count; i++)
                        {
                            numbers[i - 1] = (int)Number(f[i]);
                        }
                        if (f[0] == "41")
                        {
                            resourceFields = numbers;
                        }
                        else
                        {
                            taskFields = numbers;
                        }
                        break;
                    case "50":
                        resource = file.addResource();
                        ReadResource(resource, resourceFields, f);
                        resourcesByID[resource.m_id] = resource;
                        break;
                    case "51":
                        resource.m_notes = Note(f);
                        break;
                    case "55":
                        calendar = resource.addResourceCalendar();
                        calendar.m_baseCalendar = Calendar(file, (Field(f, 1).Length > 0) ? Field(f, 1) : "Standard");
                        for (int day = 0; day < 7; day++)
                        {
                            string flag = Field(f, day + 2);
                            calendar.m_default[day] = (flag != "0" && flag != "1");
                            calendar.m_hours[day] = (flag == "1") ? ProjectCalendar.StandardHours() : null;
                        }
                        break;
                    case "60":
                        List<string> names = new List<string>(Mpx.m_taskFieldNames);
                        names.Add("Predecessors");
                        List<int> fields = new List<int>(Mpx.m_taskFields);
                        fields.Add(Mpx.TASK_PREDECESSORS);
                        taskFields = FieldNumbers(f, names.ToArray(), fields.ToArray());
                        break;
                    case "70":
                        task = file.addTask();
                        for (int i = 0; i < taskFields.Length && i + 1 < f.Count; i++)
                        {
                            ReadTaskField(task, taskFields[i], f[i + 1], tasksByID, links, uniqueIDLinks);
                        }
                        if (task.m_uniqueID == null)
                        {
                            task.m_uniqueID = new java.lang.Integer(tasksByID.Count);
                        }
                        break;
                    case "71":
                        task.m_notes = Note(f);
                        break;
                    case "75":
                        ReadAssignment(file, task, resourcesByID, f);
                        break;
                }
            }

            file.m_calendar = Calendar(file, projectCalendarName);
            if (file.m_calendar == null)
            {
                file.addDefaultBaseCalendar();
            }
            foreach (KeyValuePair<Task, string> link in links)
            {
                ReadLinks(file, tasksByID, link.Key, link.Value, false);
            }
            foreach (KeyValuePair<Task, string> link in uniqueIDLinks)
            {
                ReadLinks(file, tasksByID, link.Key, link.Value, true);
            }
            file.BuildTree();
            return file;
        }

        private static ProjectCalendar Calendar(ProjectFile file, string name)
        {
            foreach (ProjectCalendar calendar in file.m_calendars)
            {
                if (calendar.m_baseCalendar == null && calendar.m_name == name)
                {
                    return calendar;
                }
            }
            return file.m_calendar;
        }

        private static int[] FieldNumbers(List<string> f, string[] names, int[] numbers)
        {
            int[] result = new int[f.Count - 1];
            for (int i = 1; i < f.Count; i++)
            {
                int index = Array.IndexOf(names, f[i]);
                result[i - 1] = (index < 0) ? 0 : numbers[index];
            }
            return result;
        }

        private void ReadHours(ProjectCalendar calendar, List<string> f)
        {
            int day = (int)Number(Field(f, 1)) - 1;
            if (day < 0 || day > 6)
            {
                return;
            }
            ProjectCalendarHours hours = new ProjectCalendarHours();
            for (int i = 2; Field(f, i).Length > 0 && Field(f, i + 1).Length > 0; i += 2)
            {
                hours.addRange(DateRange.OfTimes(Time(Field(f, i)), Time(Field(f, i + 1))));
            }
            calendar.m_default[day] = false;
            calendar.m_hours[day] = (hours.getRangeCount() > 0) ? hours : null;
        }

        /// <summary>
        /// An exception runs from the start of its first day to the end of its last; a missing To
        /// Date makes it one day.
        /// </summary>
        private void ReadException(ProjectCalendar calendar, List<string> f)
        {
            java.util.Date from = Date(Field(f, 1));
            java.util.Date to = (Field(f, 2).Length > 0) ? Date(Field(f, 2)) : from;
            ProjectCalendarException exception = calendar.addCalendarException();
            exception.setFromDate(java.util.Date.FromDateTime(from.ToDateTime().Date));
            exception.setToDate(java.util.Date.FromDateTime(to.ToDateTime().Date.AddMinutes(23 * 60 + 59)));
            exception.setWorking(Field(f, 3) == "1");
        }

        private void ReadResource(Resource resource, int[] fields, List<string> f)
        {
            for (int i = 0; i < fields.Length && i + 1 < f.Count; i++)
            {
                string value = f[i + 1];
                if (value.Length == 0)
                {
                    continue;
                }
                switch (fields[i])
                {
                    case 1:
                        resource.m_name = value;
                        break;
                    case 40:
                        resource.m_id = (int)Number(value);
                        break;
                    case 49:
                        resource.m_uniqueID = new java.lang.Integer((int)Number(value));
                        break;
                    case 30:
                        resource.m_cost = new java.lang.Double(Number(value));
                        break;
                    case 44:
                        resource.m_costPerUse = new java.lang.Double(Number(value));
                        break;
                }
            }
            if (resource.m_uniqueID == null)
            {
                resource.m_uniqueID = new java.lang.Integer(resource.m_id);
            }
        }

        private void ReadTaskField(Task task, int field, string value, Dictionary<int, Task> tasksByID,
            List<KeyValuePair<Task, string>> links, List<KeyValuePair<Task, string>> uniqueIDLinks)
        {
            if (value.Length == 0)
            {
                return;
            }
            switch (field)
            {
                case 1:
                    task.m_name = value;
                    break;
                case 3:
                    task.m_outlineLevel = new java.lang.Integer((int)Number(value));
                    break;
                case 44:
                    task.m_percentageComplete = new java.lang.Double(Number(value));
                    break;
                case 50:
                    task.m_start = Date(value);
                    break;
                case 51:
                    task.m_finish = Date(value);
                    break;
                case Mpx.TASK_PREDECESSORS:
                    links.Add(new KeyValuePair<Task, string>(task, value));
                    break;
                case 74:
                    uniqueIDLinks.Add(new KeyValuePair<Task, string>(task, value));
                    break;
                case 81:
                    task.m_milestone = (value == "1" || value.Equals("Yes", StringComparison.OrdinalIgnoreCase));
                    break;
                case 90:
                    tasksByID[(int)Number(value)] = task;
                    break;
                case 95:
                    int index = Array.FindIndex(Mpx.m_priorities, p => p.Equals(value, StringComparison.OrdinalIgnoreCase));
                    task.m_priority = Priority.getInstance((index < 0) ? (int)Number(value) : Mpx.PriorityValue(index));
                    break;
                case 98:
                    task.m_uniqueID = new java.lang.Integer((int)Number(value));
                    break;
            }
        }

        /// <summary>
        /// The resource is named by its Unique ID where the record gives one, else by its ID; an
        /// assignment to a resource that the file does not hold is left out.
        /// </summary>
        private void ReadAssignment(ProjectFile file, Task task, Dictionary<int, Resource> resourcesByID, List<string> f)
        {
            Resource resource = null;
            if (Field(f, 13).Length > 0)
            {
                resource = file.getResourceByUniqueID(new java.lang.Integer((int)Number(Field(f, 13))));
            }
            else if (Field(f, 1).Length > 0)
            {
                resourcesByID.TryGetValue((int)Number(Field(f, 1)), out resource);
            }
            if (task == null || resource == null)
            {
                return;
            }
            ResourceAssignment assignment = task.addResourceAssignment();
            assignment.m_resourceUniqueID = resource.m_uniqueID;
            string units = Field(f, 2);
            assignment.m_units = new java.lang.Double(units.EndsWith("%", StringComparison.Ordinal) ? Number(units) : Number(units) * 100);
            assignment.m_start = Date(Field(f, 10));
            assignment.m_finish = Date(Field(f, 11));
        }

        /// <summary>
        /// A list of links such as "2FS+2d,3SS": the other task, the type (FS where none is given)
        /// and the lag.
        /// </summary>
        private void ReadLinks(ProjectFile file, Dictionary<int, Task> tasksByID, Task task, string value, bool uniqueIDs)
        {
            foreach (string item in value.Split(m_delimiter))
            {
                Match match = Regex.Match(item.Trim(), "^(\\d+)(FS|FF|SS|SF)?([+-].*)?$", RegexOptions.IgnoreCase);
                if (!match.Success)
                {
                    continue;
                }
                int id = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                Task predecessor;
                if (uniqueIDs)
                {
                    predecessor = file.getTaskByUniqueID(new java.lang.Integer(id));
                }
                else
                {
                    tasksByID.TryGetValue(id, out predecessor);
                }
                if (predecessor == null)
                {
                    continue;
                }
                string type = match.Groups[2].Success ? match.Groups[2].Value.ToUpperInvariant() : "FS";
                task.addPredecessor(predecessor, RelationType.getInstance(Array.IndexOf(RelationType.m_names, type)),
                    Lag(match.Groups[3].Value));
            }
        }

        /// <summary>
        /// A duration such as "+2d", "-4h" or "1.5w"; elapsed and estimated forms count the same.
        /// </summary>
        private static Duration Lag(string text)
        {
            Match match = Regex.Match(text.Trim(), "^([+-]?[0-9.]+)\\s*e?(mo|m|h|d|w|y)\\??$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return Duration.getInstance(0, TimeUnit.DAYS);
            }
            TimeUnit unit = Array.Find(TimeUnit.m_all, u => u.ToString() == match.Groups[2].Value.ToLowerInvariant());
            return Duration.getInstance(double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), unit);
        }

        private static string Note(List<string> f)
        {
            return Field(f, 1).Replace(Mpx.m_noteNewLine.ToString(), Environment.NewLine);
        }

        private static string Field(List<string> f, int index)
        {
            return (index < f.Count) ? f[index] : "";
        }

        /// <summary>
        /// A number, with any currency symbol, thousands separator or percent sign left out.
        /// </summary>
        private static double Number(string text)
        {
            string digits = Regex.Replace(text, "[^0-9.\\-]", "");
            return (digits.Length == 0) ? 0 : double.Parse(digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date in the order that record 12 gives (month, day, year where it gives none), with an
        /// optional time of day.
        /// </summary>
        private java.util.Date Date(string text)
        {
            MatchCollection numbers = Regex.Matches(text, "\\d+");
            if (numbers.Count < 3)
            {
                return null;
            }
            int[] n = new int[5];
            for (int i = 0; i < Math.Min(5, numbers.Count); i++)
            {
                n[i] = int.Parse(numbers[i].Value, CultureInfo.InvariantCulture);
            }
            int year = (m_dateOrder == 2) ? n[0] : n[2];
            int month = (m_dateOrder == 0) ? n[0] : n[1];
            int day = (m_dateOrder == 0) ? n[1] : (m_dateOrder == 1) ? n[0] : n[2];
            if (year < 100)
            {
                year += (year < 50) ? 2000 : 1900;
            }
            DateTime date = new DateTime(year, month, day).Add(Clock(text, n[3], n[4]));
            return java.util.Date.FromDateTime(date);
        }

        private TimeSpan Time(string text)
        {
            MatchCollection numbers = Regex.Matches(text, "\\d+");
            int hour = (numbers.Count > 0) ? int.Parse(numbers[0].Value, CultureInfo.InvariantCulture) : 0;
            int minute = (numbers.Count > 1) ? int.Parse(numbers[1].Value, CultureInfo.InvariantCulture) : 0;
            return Clock(text, hour, minute);
        }

        private TimeSpan Clock(string text, int hour, int minute)
        {
            if (m_pmText.Length > 0 && text.IndexOf(m_pmText, StringComparison.OrdinalIgnoreCase) >= 0 && hour < 12)
            {
                hour += 12;
            }
            else if (m_amText.Length > 0 && text.IndexOf(m_amText, StringComparison.OrdinalIgnoreCase) >= 0 && hour == 12)
            {
                hour = 0;
            }
            return new TimeSpan(hour, minute, 0);
        }

        /// <summary>
        /// Splits a record at the delimiter; a field in quotes may hold the delimiter, and a doubled
        /// quote stands for one.
        /// </summary>
        private List<string> Fields(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == m_delimiter && !quoted)
                {
                    fields.Add(field.ToString().Trim());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString().Trim());
            return fields;
        }
    }

    internal class MPXWriter : writer.ProjectWriter
    {
        private const string m_dateFormat = "MM/dd/yyyy HH:mm";
        private const string m_delimiterText = ",";
        private TextWriter m_writer;

        public void write(ProjectFile projectFile, string name)
        {
            using (m_writer = new StreamWriter(name, false, new UTF8Encoding(false)))
            {
                // After the file creation record, only the date and time settings record is
                // written here. MPXJ's writer also writes the currency settings (10) and default
                // settings (11) records ahead of it.
                Record("MPX", "Microsoft Project for Windows", "4.0", "ANSI");
                // Month/day/year, 24-hour times, 08:00 as the default time.
                Record("12", "0", "1", "480", "/", ":", "AM", "PM");
                foreach (ProjectCalendar calendar in projectFile.m_calendars)
                {
                    if (calendar.m_baseCalendar == null)
                    {
                        WriteCalendar(calendar, "20", "25", "26", calendar.m_name);
                    }
                }
                Task first = (projectFile.m_allTasks.size() > 0) ? (Task)projectFile.m_allTasks.get(0) : null;
                // The project header's name and start date are taken here from the first task.
                // MPXJ's writer fills the header fields from the project properties instead.
                Record("30", (first == null) ? "" : first.m_name, "", "",
                    (projectFile.m_calendar == null) ? "" : projectFile.m_calendar.m_name, Date((first == null) ? null : first.m_start));

                Record("40", Mpx.m_resourceFieldNames);
                Record("41", Array.ConvertAll(Mpx.m_resourceFields, n => n.ToString(CultureInfo.InvariantCulture)));
                for (int i = 0; i < projectFile.m_resources.size(); i++)
                {
                    Resource resource = (Resource)projectFile.m_resources.get(i);
                    Record("50", resource.m_name, Number(i + 1), Number(resource.m_uniqueID.intValue()),
                        Number(resource.m_maxUnits.doubleValue() / 100), Number(resource.m_cost.doubleValue()),
                        Number(resource.m_costPerUse.doubleValue()));
                    Note("51", resource.m_notes);
                    if (resource.m_calendar != null)
                    {
                        ProjectCalendar calendar = resource.m_calendar;
                        WriteCalendar(calendar, "55", "56", "57",
                            (calendar.m_baseCalendar == null) ? "Standard" : calendar.m_baseCalendar.m_name);
                    }
                }

                Record("60", Mpx.m_taskFieldNames);
                Record("61", Array.ConvertAll(Mpx.m_taskFields, n => n.ToString(CultureInfo.InvariantCulture)));
                for (int i = 0; i < projectFile.m_allTasks.size(); i++)
                {
                    WriteTask(projectFile, (Task)projectFile.m_allTasks.get(i), i);
                }
            }
        }

        /// <summary>
        /// A calendar's definition, its hours and its exceptions. A day is 0 when it does not work,
        /// 1 when it does, and 2 when it takes the base calendar's setting.
        /// </summary>
        private void WriteCalendar(ProjectCalendar calendar, string definition, string hoursRecord, string exceptionRecord, string name)
        {
            string[] days = new string[8];
            days[0] = name;
            for (int i = 0; i < 7; i++)
            {
                ProjectCalendarHours hours = calendar.m_hours[i];
                days[i + 1] = calendar.m_default[i] ? "2" : (hours != null && hours.getRangeCount() > 0) ? "1" : "0";
            }
            Record(definition, days);
            for (int i = 0; i < 7; i++)
            {
                if (days[i + 1] != "1")
                {
                    continue;
                }
                List<string> times = new List<string>();
                times.Add(Number(i + 1));
                foreach (DateRange range in calendar.m_hours[i].m_ranges)
                {
                    times.Add(DateRange.TimeOfDay(range.getStart()).ToString("hh\\:mm"));
                    times.Add(DateRange.TimeOfDay(range.getEnd()).ToString("hh\\:mm"));
                }
                Record(hoursRecord, times.ToArray());
            }
            foreach (ProjectCalendarException exception in calendar.m_exceptions.m_items)
            {
                Record(exceptionRecord, exception.getFromDate().ToDateTime().ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                    exception.getToDate().ToDateTime().ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                    exception.getWorking() ? "1" : "0");
            }
        }

        private void WriteTask(ProjectFile projectFile, Task task, int id)
        {
            List<string> links = new List<string>();
            foreach (Relation relation in task.m_predecessors.m_items)
            {
                Duration lag = relation.getLag();
                string link = Number(relation.getTargetTask().m_uniqueID.intValue()) + RelationType.m_names[relation.getType().getValue()];
                if (lag.getDuration() != 0)
                {
                    link += ((lag.getDuration() > 0) ? "+" : "") + Duration(lag);
                }
                links.Add(link);
            }
            int priority = task.m_priority.getValue();
            int index = 0;
            while (index < Mpx.m_priorities.Length - 1 && Mpx.PriorityValue(index + 1) <= priority)
            {
                index++;
            }
            Record("70", task.m_name, Number(task.Level()), Duration(task.m_duration),
                Number(task.m_percentageComplete.doubleValue()) + "%", Date(task.m_start), Date(task.m_finish),
                Date(task.m_actualStart), Date(task.m_actualFinish), Date(task.m_constraintDate),
                string.Join(m_delimiterText, links.ToArray()), task.m_milestone ? "Yes" : "No", Number(id),
                (task.m_constraintType == null) ? "" : task.m_constraintType.m_name, Mpx.m_priorities[index],
                Number(task.m_uniqueID.intValue()));
            Note("71", task.m_notes);

            foreach (ResourceAssignment assignment in projectFile.m_assignments.m_items)
            {
                if (assignment.m_task != task)
                {
                    continue;
                }
                Resource resource = assignment.getResource();
                int resourceID = projectFile.m_resources.m_items.IndexOf(resource) + 1;
                Record("75", Number(resourceID), Number(assignment.m_units.doubleValue() / 100), Duration(assignment.m_remainingWork),
                    "", "", "", "", "", "", Date(assignment.m_start), Date(assignment.m_finish), "",
                    Number(assignment.m_resourceUniqueID.intValue()));
            }
        }

        private void Note(string record, string note)
        {
            if (!string.IsNullOrEmpty(note))
            {
                Record(record, note.Replace("\r\n", "\n").Replace('\n', Mpx.m_noteNewLine));
            }
        }

        private void Record(string record, params string[] fields)
        {
            StringBuilder line = new StringBuilder(record);
            foreach (string field in fields)
            {
                string value = field ?? "";
                if (value.IndexOfAny(new char[] { ',', '"' }) >= 0)
                {
                    value = "\"" + value.Replace("\"", "\"\"") + "\"";
                }
                line.Append(m_delimiterText).Append(value);
            }
            m_writer.Write(line.ToString() + "\r\n");
        }

        private static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Duration(Duration duration)
        {
            return (duration == null) ? "" : Number(duration.getDuration()) + duration.getUnits().ToString();
        }

        private static string Date(java.util.Date date)
        {
            return (date == null) ? "" : date.ToDateTime().ToString(m_dateFormat, CultureInfo.InvariantCulture);
        }
    }
}
