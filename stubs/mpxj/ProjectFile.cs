// Stands in for MPXJ's project model (net.sf.mpxj): a project file with its tasks, resources,
// assignments and calendars, with just the members that ConvertManager calls.
using System.Collections.Generic;

namespace net.sf.mpxj
{
    /// <summary>
    /// Holds the project model that the MSPDI reader fills and the writer walks. Tasks, resources
    /// and assignments sit in lists that callers can change directly, and calendars are numbered
    /// from 1 in the order they are added. BuildTree derives the task tree from outline levels,
    /// hanging each task under the nearest earlier task of a lower level.
    /// </summary>
    public class ProjectFile
    {
        internal readonly java.util.List m_allTasks = new java.util.List();
        internal readonly java.util.List m_childTasks = new java.util.List();
        internal readonly java.util.List m_resources = new java.util.List();
        internal readonly java.util.List m_assignments = new java.util.List();
        internal readonly List<ProjectCalendar> m_calendars = new List<ProjectCalendar>();
        internal ProjectCalendar m_calendar;

        /// <summary>
        /// All tasks, in file order.
        /// </summary>
        public java.util.List getAllTasks()
        {
            return m_allTasks;
        }

        /// <summary>
        /// The top-level tasks.
        /// </summary>
        public java.util.List getChildTasks()
        {
            return m_childTasks;
        }

        public java.util.List getAllResources()
        {
            return m_resources;
        }

        public java.util.List getAllResourceAssignments()
        {
            return m_assignments;
        }

        /// <summary>
        /// The project's calendar.
        /// </summary>
        public ProjectCalendar getCalendar()
        {
            return m_calendar;
        }

        public Task getTaskByUniqueID(java.lang.Integer uniqueID)
        {
            foreach (Task task in m_allTasks.m_items)
            {
                if (task.m_uniqueID != null && task.m_uniqueID.intValue() == uniqueID.intValue())
                {
                    return task;
                }
            }
            return null;
        }

        public Resource getResourceByUniqueID(java.lang.Integer uniqueID)
        {
            foreach (Resource resource in m_resources.m_items)
            {
                if (resource.m_uniqueID != null && resource.m_uniqueID.intValue() == uniqueID.intValue())
                {
                    return resource;
                }
            }
            return null;
        }

        public Resource addResource()
        {
            Resource resource = new Resource(this);
            m_resources.m_items.Add(resource);
            return resource;
        }

        /// <summary>
        /// The task is only appended to the flat list and gets no unique ID. MPXJ's addTask also
        /// makes it a top-level child and, by default, numbers it. Here getChildTasks stays empty
        /// until BuildTree runs, which only the reader calls.
        /// </summary>
        public Task addTask()
        {
            Task task = new Task(this);
            m_allTasks.m_items.Add(task);
            return task;
        }

        /// <summary>
        /// Adds the calendar named Standard: Monday to Friday working 08:00-12:00 and 13:00-17:00,
        /// Saturday and Sunday non-working, each with an empty hours entry. The first calendar added
        /// becomes the project's calendar.
        /// </summary>
        public ProjectCalendar addDefaultBaseCalendar()
        {
            ProjectCalendar calendar = AddCalendar("Standard");
            for (int i = 0; i < 7; i++)
            {
                calendar.m_hours[i] = (i == 0 || i == 6) ? new ProjectCalendarHours() : ProjectCalendar.StandardHours();
            }
            return calendar;
        }

        internal ProjectCalendar AddCalendar(string name)
        {
            ProjectCalendar calendar = new ProjectCalendar();
            calendar.m_name = name;
            calendar.m_uniqueID = new java.lang.Integer(m_calendars.Count + 1);
            m_calendars.Add(calendar);
            if (m_calendar == null)
            {
                m_calendar = calendar;
            }
            return calendar;
        }

        /// <summary>
        /// Rebuilds the task tree from the outline levels of the tasks in file order.
        /// </summary>
        internal void BuildTree()
        {
            List<Task> parents = new List<Task>();
            foreach (Task task in m_allTasks.m_items)
            {
                while (parents.Count > 0 && parents[parents.Count - 1].Level() >= task.Level())
                {
                    parents.RemoveAt(parents.Count - 1);
                }
                java.util.List siblings = (parents.Count == 0) ? m_childTasks : parents[parents.Count - 1].m_childTasks;
                siblings.m_items.Add(task);
                parents.Add(task);
            }
        }
    }

    public class Task
    {
        internal readonly ProjectFile m_file;
        internal readonly java.util.List m_childTasks = new java.util.List();
        internal readonly java.util.List m_predecessors = new java.util.List();
        internal java.lang.Integer m_uniqueID;
        internal java.lang.Integer m_outlineLevel;
        internal string m_name;
        internal string m_notes;
        internal java.util.Date m_start;
        internal java.util.Date m_finish;
        internal java.util.Date m_actualStart;
        internal java.util.Date m_actualFinish;
        internal java.util.Date m_constraintDate;
        internal ConstraintType m_constraintType;
        internal Duration m_duration;
        internal bool m_milestone;
        internal java.lang.Number m_percentageComplete = new java.lang.Double(0);
        internal Priority m_priority = Priority.getInstance(500);

        internal Task(ProjectFile file)
        {
            m_file = file;
        }

        internal int Level()
        {
            return (m_outlineLevel == null) ? 1 : m_outlineLevel.intValue();
        }

        public java.lang.Integer getUniqueID() { return m_uniqueID; }
        public void setUniqueID(java.lang.Integer uniqueID) { m_uniqueID = uniqueID; }
        public string getName() { return m_name; }
        public void setName(string name) { m_name = name; }
        public string getNotes() { return m_notes; }
        public void setNotes(string notes) { m_notes = notes; }
        public java.util.Date getStart() { return m_start; }
        public void setStart(java.util.Date start) { m_start = start; }
        public java.util.Date getFinish() { return m_finish; }
        public void setFinish(java.util.Date finish) { m_finish = finish; }
        public bool getMilestone() { return m_milestone; }
        public void setMilestone(bool milestone) { m_milestone = milestone; }
        public java.lang.Number getPercentageComplete() { return m_percentageComplete; }
        public void setPercentageComplete(java.lang.Number percentageComplete) { m_percentageComplete = percentageComplete; }
        public Priority getPriority() { return m_priority; }
        public void setPriority(Priority priority) { m_priority = priority; }
        public Duration getDuration() { return m_duration; }
        public void setDuration(Duration duration) { m_duration = duration; }
        public void setActualStart(java.util.Date actualStart) { m_actualStart = actualStart; }
        public void setActualFinish(java.util.Date actualFinish) { m_actualFinish = actualFinish; }
        public void setConstraintDate(java.util.Date constraintDate) { m_constraintDate = constraintDate; }
        public void setConstraintType(ConstraintType constraintType) { m_constraintType = constraintType; }
        public void setOutlineLevel(java.lang.Integer outlineLevel) { m_outlineLevel = outlineLevel; }

        public java.util.List getChildTasks()
        {
            return m_childTasks;
        }

        /// <summary>
        /// The links into this task; each Relation's target is the predecessor.
        /// </summary>
        public java.util.List getPredecessors()
        {
            return m_predecessors;
        }

        public Relation addPredecessor(Task targetTask, RelationType type, Duration lag)
        {
            Relation relation = new Relation(targetTask, type, lag);
            m_predecessors.m_items.Add(relation);
            return relation;
        }

        public ResourceAssignment addResourceAssignment()
        {
            ResourceAssignment assignment = new ResourceAssignment(this);
            m_file.m_assignments.m_items.Add(assignment);
            return assignment;
        }
    }

    public class Relation
    {
        private readonly Task m_targetTask;
        private readonly RelationType m_type;
        private readonly Duration m_lag;

        internal Relation(Task targetTask, RelationType type, Duration lag)
        {
            m_targetTask = targetTask;
            m_type = type;
            m_lag = lag;
        }

        public Task getTargetTask() { return m_targetTask; }
        public RelationType getType() { return m_type; }
        public Duration getLag() { return m_lag; }
    }

    public class Resource
    {
        internal readonly ProjectFile m_file;
        internal java.lang.Integer m_uniqueID;
        internal int m_id;
        internal string m_name;
        internal string m_notes;
        internal java.lang.Number m_cost = new java.lang.Double(0);
        internal java.lang.Number m_overtimeCost = new java.lang.Double(0);
        internal java.lang.Number m_costPerUse = new java.lang.Double(0);
        internal java.lang.Number m_maxUnits = new java.lang.Double(100);
        internal ProjectCalendar m_calendar;

        internal Resource(ProjectFile file)
        {
            m_file = file;
        }

        public java.lang.Integer getUniqueID() { return m_uniqueID; }
        public void setUniqueID(java.lang.Integer uniqueID) { m_uniqueID = uniqueID; }
        public string getName() { return m_name; }
        public void setName(string name) { m_name = name; }
        public string getNotes() { return m_notes; }
        public java.lang.Number getCost() { return m_cost; }
        public void setCost(java.lang.Number cost) { m_cost = cost; }
        public java.lang.Number getOvertimeCost() { return m_overtimeCost; }
        public void setOvertimeCost(java.lang.Number overtimeCost) { m_overtimeCost = overtimeCost; }
        public java.lang.Number getCostPerUse() { return m_costPerUse; }
        public void setCostPerUse(java.lang.Number costPerUse) { m_costPerUse = costPerUse; }

        /// <summary>
        /// A percentage: 100 is full time.
        /// </summary>
        public void setMaxUnits(java.lang.Number maxUnits) { m_maxUnits = maxUnits; }

        public ProjectCalendar getResourceCalendar()
        {
            return m_calendar;
        }

        /// <summary>
        /// Gives the resource a calendar of its own, named after it.
        /// </summary>
        public ProjectCalendar addResourceCalendar()
        {
            m_calendar = m_file.AddCalendar(m_name);
            return m_calendar;
        }
    }

    public class ResourceAssignment
    {
        internal readonly Task m_task;
        internal java.lang.Integer m_resourceUniqueID;
        internal java.lang.Number m_units = new java.lang.Double(0);
        internal java.util.Date m_start;
        internal java.util.Date m_finish;
        internal Duration m_remainingWork;

        internal ResourceAssignment(Task task)
        {
            m_task = task;
        }

        public Task getTask()
        {
            return m_task;
        }

        public Resource getResource()
        {
            return (m_resourceUniqueID == null) ? null : m_task.m_file.getResourceByUniqueID(m_resourceUniqueID);
        }

        public void setResourceUniqueID(java.lang.Integer resourceUniqueID) { m_resourceUniqueID = resourceUniqueID; }

        /// <summary>
        /// A percentage: 100 is full time.
        /// </summary>
        public java.lang.Number getUnits() { return m_units; }
        public void setUnits(java.lang.Number units) { m_units = units; }
        public void setStart(java.util.Date start) { m_start = start; }
        public void setFinish(java.util.Date finish) { m_finish = finish; }
        public void setRemainingWork(Duration remainingWork) { m_remainingWork = remainingWork; }
    }
}
