/*
 * Runs the MS Project and Torbevex conversions of ConvertManager's IConvertInterface in both
 * directions, checking which file names and extensions are refused and which data survive a round
 * trip. ConvertRuleTests builds altered MS Project XML plans and converts them to a Torbevex .lzc
 * file and back. XmlRoundTrip is an xUnit class fixture: it converts one Torbevex plan to MS
 * Project XML once, and XmlRoundTripTests compares that XDocument with what Document and Baseline
 * read from the same Torbevex file. The static Calendar and Exceptions helpers of
 * XmlRoundTripTests are also used by ConvertRuleTests. All element lookups go through the MS
 * Project XML namespace TestFiles.m_ns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MpConvetToAdeptInterface;
using Torbevex.DLL;
using Xunit;

namespace MpAndAdeptInterface.Tests
{
    /// <summary>
    /// What the conversions take and refuse.
    /// </summary>
    public class ConvertRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// converter.
        /// </summary>
        private readonly IConvertInterface m_convert = new ConvertManager().GetConvertInterface();

        [Fact]
        public void NamesUnderFourCharactersThrow()
        {
            // Assert.Throws requires the exact type Exception, so a derived exception such as
            // ArgumentException would fail these checks. Each call pairs one three-character name
            // with one valid name, covering both argument positions in both directions.
            Assert.Throws<Exception>(() => m_convert.ConvertMpjxFileToTorbevexFile("a.x", TestFiles.Output("plan.lzc")));
            Assert.Throws<Exception>(() => m_convert.ConvertMpjxFileToTorbevexFile(TestFiles.Data("plan.xml"), "a.l"));
            Assert.Throws<Exception>(() => m_convert.ConvertTorbevexFileToMpjxFile("a.l", TestFiles.Output("plan.xml")));
            Assert.Throws<Exception>(() => m_convert.ConvertTorbevexFileToMpjxFile(TestFiles.Output("plan.lzc"), "a.x"));
        }

        [Fact]
        public void UnknownExtensionsReturnFalseAndWriteNothing()
        {
            string torbevex = TestFiles.Output("plan.lzc");
            string text = TestFiles.Output("plan.txt");

            // Each of these refusals returns false rather than throwing: a .csv input, a .txt
            // output, and an .xml name in the Torbevex input place even though .mpx is a writable
            // output.
            Assert.False(m_convert.ConvertMpjxFileToTorbevexFile(TestFiles.Output("plan.csv"), torbevex));
            Assert.False(m_convert.ConvertMpjxFileToTorbevexFile(TestFiles.Data("plan.xml"), text));
            Assert.False(m_convert.ConvertTorbevexFileToMpjxFile(TestFiles.Data("plan.xml"), TestFiles.Output("plan.mpx")));
            Assert.False(m_convert.ConvertTorbevexFileToMpjxFile(torbevex, text));

            // Nothing may be written, so each refusal must happen before any output file is
            // created.
            Assert.False(File.Exists(torbevex));
            Assert.False(File.Exists(text));
        }

        [Fact]
        public void ATorbevexFileThatCannotBeSavedReturnsFalse()
        {
            // The "missing" folder is never created, so saving the Torbevex file fails, and the
            // conversion reports that as false instead of throwing.
            string torbevex = Path.Combine(Path.GetDirectoryName(TestFiles.Output("plan.lzc")), "missing", "plan.lzc");
            Assert.False(m_convert.ConvertMpjxFileToTorbevexFile(TestFiles.Data("plan.xml"), torbevex));
        }

        [Fact]
        public void MppIsTakenAsInputButRefusedAsOutput()
        {
            // The upper-case .MPP is lower-cased before the reader is chosen, so it reaches
            // MPPReader. Its NotSupportedException passes through the conversion unchanged, and
            // its message points to MS Project XML. The file's content is never read.
            string mpp = TestFiles.Output("plan.MPP");
            File.WriteAllText(mpp, "binary");
            NotSupportedException refused = Assert.Throws<NotSupportedException>(
                () => m_convert.ConvertMpjxFileToTorbevexFile(mpp, TestFiles.Output("plan.lzc")));
            Assert.Contains("MS Project XML", refused.Message);

            // As an output, .mpp has no writer, and this direction answers with false instead of
            // an exception.
            Assert.False(m_convert.ConvertTorbevexFileToMpjxFile(TestFiles.TorbevexPlan("plan.lzc"), TestFiles.Output("plan.mpp")));
        }

        [Fact]
        public void AFileThatIsNotATorbevexFileReturnsFalse()
        {
            string torbevex = TestFiles.Output("plan.lzc");
            // The XML content under a .lzc name passes the extension check but is not a Torbevex
            // file, so the conversion returns false and writes no output.
            File.Copy(TestFiles.Data("plan.xml"), torbevex);
            string output = TestFiles.Output("plan.xml");

            Assert.False(m_convert.ConvertTorbevexFileToMpjxFile(torbevex, output));
            Assert.False(File.Exists(output));
        }

        /// <summary>
        /// An MS Project XML plan converted to a Torbevex file and back to MS Project XML.
        /// </summary>
        private XDocument ConvertedBack(XDocument plan)
        {
            // Input and result both come from TestFiles.Output("plan.xml"). The first conversion
            // reads the input before the second one writes the result.
            string input = TestFiles.Output("plan.xml");
            plan.Save(input);
            string torbevex = TestFiles.Output("plan.lzc");
            string xml = TestFiles.Output("plan.xml");
            Assert.True(m_convert.ConvertMpjxFileToTorbevexFile(input, torbevex));
            Assert.True(m_convert.ConvertTorbevexFileToMpjxFile(torbevex, xml));
            return XDocument.Load(xml);
        }

        [Fact]
        public void AWorkDayOfOneSectionComesBackWithThatSectionAlone()
        {
            XNamespace ns = TestFiles.m_ns;
            XDocument plan = XDocument.Load(TestFiles.Data("plan.xml"));
            // Monday (DayType 2) gets a single 09:00–17:00 section in place of its own sections.
            // The base calendar takes its work sections from the first working day, and Sunday
            // (DayType 1) has none, so Monday's sections are the ones that come back.
            plan.Descendants(ns + "WeekDay").First(d => TestFiles.Value(d, "DayType") == "2").Element(ns + "WorkingTimes").ReplaceNodes(
                new XElement(ns + "WorkingTime", new XElement(ns + "FromTime", "09:00:00"), new XElement(ns + "ToTime", "17:00:00")));
            XDocument project = ConvertedBack(plan);

            // The project calendar is the one whose UID the root's CalendarUID names.
            XElement monday = XmlRoundTripTests.Calendar(project, TestFiles.Value(project.Root, "CalendarUID"))
                .Descendants(ns + "WeekDay").First(d => TestFiles.Value(d, "DayType") == "2");
            Assert.Equal(new[] { "09:00:00", "17:00:00" }, monday.Descendants(ns + "WorkingTime").SelectMany(t => t.Elements().Select(e => e.Value)));
        }

        [Fact]
        public void TasksOutsideTheFirstTopLevelTaskAndUnnamedResourcesAreLeftOutWithTheirLinksAndAssignments()
        {
            XNamespace ns = TestFiles.m_ns;
            XDocument plan = XDocument.Load(TestFiles.Data("plan.xml"));
            // Party is a second top-level task (UID 8), so it falls outside the first top-level
            // task. It has a link from task 7, and Review gets a link from Party.
            plan.Root.Element(ns + "Tasks").Add(new XElement(ns + "Task", new XElement(ns + "UID", 8), new XElement(ns + "Name", "Party"),
                new XElement(ns + "OutlineLevel", 0), new XElement(ns + "PredecessorLink", new XElement(ns + "PredecessorUID", 7))));
            TestFiles.Task(plan, "Review").Add(new XElement(ns + "PredecessorLink", new XElement(ns + "PredecessorUID", 8)));
            // One added assignment is on Party, and one is on resource UID 0. Both are expected to
            // be dropped.
            plan.Root.Element(ns + "Assignments").Add(
                new XElement(ns + "Assignment", new XElement(ns + "TaskUID", 8), new XElement(ns + "ResourceUID", 1)),
                new XElement(ns + "Assignment", new XElement(ns + "TaskUID", 3), new XElement(ns + "ResourceUID", 0)));
            XDocument project = ConvertedBack(plan);
            List<XElement> tasks = TestFiles.Items(project, "Tasks", "Task");
            Assert.DoesNotContain("Party", tasks.Select(t => TestFiles.Value(t, "Name")));
            // These counts have no room for the two links that touch Party or for the two added
            // assignments.
            Assert.Equal(6, tasks.Elements(ns + "PredecessorLink").Count());
            Assert.Equal(2, TestFiles.Items(project, "Assignments", "Assignment").Count);
        }

        [Fact]
        public void AnMpxRoundTripKeepsTasksLinksResourcesAssignmentsAndCalendars()
        {
            string first = TestFiles.Output("plan.lzc");
            string mpx = TestFiles.Output("plan.mpx");
            string second = TestFiles.Output("plan.lzc");
            string xml = TestFiles.Output("plan.xml");
            // The chain goes MPX to Torbevex, Torbevex to MPX, MPX to Torbevex again, and finally
            // Torbevex to XML. This puts the MPX writer and reader in the path, while the checks
            // read easy-to-query XML.
            Assert.True(m_convert.ConvertMpjxFileToTorbevexFile(TestFiles.Data("plan.mpx"), first));
            Assert.True(m_convert.ConvertTorbevexFileToMpjxFile(first, mpx));
            Assert.True(m_convert.ConvertMpjxFileToTorbevexFile(mpx, second));
            Assert.True(m_convert.ConvertTorbevexFileToMpjxFile(second, xml));
            XDocument project = XDocument.Load(xml);

            List<XElement> tasks = TestFiles.Items(project, "Tasks", "Task");
            Assert.Equal(new[] { "Release", "Prepare", "Ship" }, tasks.Select(t => TestFiles.Value(t, "Name")));
            Assert.Equal(new[] { "0", "1", "1" }, tasks.Select(t => TestFiles.Value(t, "OutlineLevel")));
            XElement prepare = tasks[1];
            // With working sections 08–12 and 13–16, a day has 7 working hours, so Prepare spans
            // two working days ending at 16:00.
            Assert.Equal("2025-12-01T08:00:00", TestFiles.Value(prepare, "Start"));
            Assert.Equal("2025-12-02T16:00:00", TestFiles.Value(prepare, "Finish"));
            Assert.Equal("Check the list", TestFiles.Value(prepare, "Notes"));
            Assert.Equal("600", TestFiles.Value(prepare, "Priority"));
            Assert.Equal("50", TestFiles.Value(prepare, "PercentComplete"));
            Assert.Equal("1", TestFiles.Value(tasks[2], "Milestone"));
            XElement link = tasks[2].Element(TestFiles.m_ns + "PredecessorLink");
            Assert.Equal(TestFiles.Value(prepare, "UID"), TestFiles.Value(link, "PredecessorUID"));
            // Type 1 is finish-start. LinkLag is in tenths of a minute, so 9600 is 960 minutes, or
            // two days of 480 minutes.
            Assert.Equal("1", TestFiles.Value(link, "Type"));
            Assert.Equal("9600", TestFiles.Value(link, "LinkLag"));

            XElement carol = TestFiles.Items(project, "Resources", "Resource").Single();
            Assert.Equal("Carol", TestFiles.Value(carol, "Name"));
            Assert.Equal("1500", TestFiles.Value(carol, "Cost"));
            XElement assignment = TestFiles.Items(project, "Assignments", "Assignment").Single();
            Assert.Equal(TestFiles.Value(prepare, "UID"), TestFiles.Value(assignment, "TaskUID"));
            // MS Project XML stores Units as a fraction, so 0.5 is a half-time assignment.
            Assert.Equal("0.5", TestFiles.Value(assignment, "Units"));

            XElement monday = XmlRoundTripTests.Calendar(project, TestFiles.Value(project.Root, "CalendarUID"))
                .Descendants(TestFiles.m_ns + "WeekDay").First(d => TestFiles.Value(d, "DayType") == "2");
            Assert.Equal(new[] { "08:00:00", "12:00:00", "13:00:00", "16:00:00" },
                monday.Descendants(TestFiles.m_ns + "WorkingTime").SelectMany(t => t.Elements().Select(e => e.Value)));
            Assert.Equal(new[] { "2025-12-24:0", "2025-12-25:0", "2025-12-26:0" },
                XmlRoundTripTests.Exceptions(project, TestFiles.Value(project.Root, "CalendarUID")));
            Assert.Equal(new[] { "2025-12-03:0" }, XmlRoundTripTests.Exceptions(project, TestFiles.Value(carol, "CalendarUID")));
        }
    }

    /// <summary>
    /// plan.xml converted to a Torbevex file and back to MS Project XML once, for the tests below.
    /// </summary>
    public class XmlRoundTrip
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the Torbevex path is set when
        /// the conversion below uses it. Tests later open the same file with Document.
        /// </summary>
        internal readonly string m_torbevex = TestFiles.TorbevexPlan("plan.lzc");
        internal readonly XDocument m_project;

        /// <summary>
        /// xUnit builds this fixture once for XmlRoundTripTests and shares it across all of that
        /// class's tests, so the conversion runs once.
        /// </summary>
        public XmlRoundTrip()
        {
            string project = TestFiles.Output("plan.xml");
            Assert.True(new ConvertManager().GetConvertInterface().ConvertTorbevexFileToMpjxFile(m_torbevex, project));
            m_project = XDocument.Load(project);
        }
    }

    public class XmlRoundTripTests : IClassFixture<XmlRoundTrip>
    {
        private readonly XmlRoundTrip m_roundTrip;
        private readonly XDocument m_project;

        public XmlRoundTripTests(XmlRoundTrip roundTrip)
        {
            m_roundTrip = roundTrip;
            m_project = roundTrip.m_project;
        }

        internal static XElement Calendar(XDocument project, string uid)
        {
            // Single throws if no calendar, or more than one calendar, has the UID.
            return TestFiles.Items(project, "Calendars", "Calendar").Single(c => TestFiles.Value(c, "UID") == uid);
        }

        /// <summary>
        /// Each exception of a calendar as its first day and whether it works, such as "2025-01-01:0".
        /// </summary>
        internal static IEnumerable<string> Exceptions(XDocument project, string calendarUID)
        {
            // DayType 0 marks an exception day. Substring(0, 10) keeps the yyyy-MM-dd part of
            // FromDate, and DayWorking adds 0 or 1.
            return Calendar(project, calendarUID).Descendants(TestFiles.m_ns + "WeekDay")
                .Where(d => TestFiles.Value(d, "DayType") == "0")
                .Select(d => TestFiles.Value(d.Element(TestFiles.m_ns + "TimePeriod"), "FromDate").Substring(0, 10)
                    + ":" + TestFiles.Value(d, "DayWorking"));
        }

        /// <summary>
        /// Each step is asserted, so a Torbevex file that cannot be opened, or that has no current
        /// plan, fails the test here. The caller keeps document open while it reads the returned
        /// plan.
        /// </summary>
        private Baseline OpenPlan(Document document)
        {
            Assert.True(document.OpenFile(m_roundTrip.m_torbevex));
            Baseline plan = new Baseline();
            Assert.True(document.GetCurrentPlan(plan));
            return plan;
        }

        private string TaskName(string uid)
        {
            // Single throws unless exactly one task has the UID, so a link or assignment that
            // points to a dropped task fails the test.
            return TestFiles.Value(TestFiles.Items(m_project, "Tasks", "Task").Single(t => TestFiles.Value(t, "UID") == uid), "Name");
        }

        [Fact]
        public void TheTaskTreeAndTheTasksComeBack()
        {
            List<XElement> tasks = TestFiles.Items(m_project, "Tasks", "Task");
            Assert.Equal(new[] { "Plan", "Design", "Sketch", "Review", "Build", "Test", "Docs", "Done" },
                tasks.Select(t => TestFiles.Value(t, "Name")));
            // Plan is the only level-0 task, and Sketch and Review sit at level 2 under Design.
            Assert.Equal(new[] { "0", "1", "2", "2", "1", "1", "1", "1" }, tasks.Select(t => TestFiles.Value(t, "OutlineLevel")));
            XElement sketch = tasks[2];
            Assert.Equal("2025-01-06T09:00:00", TestFiles.Value(sketch, "Start"));
            Assert.Equal("2025-01-07T18:00:00", TestFiles.Value(sketch, "Finish"));
            Assert.Equal("First draft", TestFiles.Value(sketch, "Notes"));
            Assert.Equal("700", TestFiles.Value(sketch, "Priority"));
            Assert.Equal("100", TestFiles.Value(sketch, "PercentComplete"));
            // The sections 09–12 and 13–18 make an 8-hour day. Sketch runs from 09:00 on the first
            // day to 18:00 on the next, so its duration is 16 hours.
            Assert.Equal("PT16H0M0S", TestFiles.Value(sketch, "Duration"));
        }

        [Fact]
        public void AMilestoneStaysOne()
        {
            XElement done = TestFiles.Task(m_project, "Done");
            Assert.Equal("1", TestFiles.Value(done, "Milestone"));
            // The milestone finishes at 18:00, the end of the day's last section.
            Assert.Equal("2025-01-17T18:00:00", TestFiles.Value(done, "Finish"));
            Assert.Equal("0", TestFiles.Value(TestFiles.Task(m_project, "Review"), "Milestone"));
        }

        [Fact]
        public void EveryRelationTypeAndTheLagComeBack()
        {
            IEnumerable<string> links = TestFiles.Items(m_project, "Tasks", "Task").SelectMany(t =>
                t.Elements(TestFiles.m_ns + "PredecessorLink").Select(l => TaskName(TestFiles.Value(l, "PredecessorUID"))
                    + " " + TestFiles.Value(l, "Type") + " " + TestFiles.Value(l, "LinkLag") + " " + TestFiles.Value(t, "Name")));
            // Each entry reads as predecessor, type, lag in tenths of a minute, and successor. All
            // four types appear: 0 finish-finish, 1 finish-start, 2 start-finish and 3
            // start-start. Lags of 1200 and 4800 are 2 and 8 hours.
            Assert.Equal(new[] { "Sketch 1 1200 Review", "Design 1 4800 Build", "Build 3 0 Test", "Build 0 0 Docs",
                "Test 2 0 Docs", "Docs 1 0 Done" }, links);
        }

        [Fact]
        public void UnitsStayPercentages()
        {
            using (Document document = new Document())
            using (TypedAdeptElementCollection<ResourceAssigment> assignments = new TypedAdeptElementCollection<ResourceAssigment>())
            {
                Assert.True(OpenPlan(document).GetAllResourceAssignments(assignments));
                List<double> units = new List<double>();
                // Each element is copied into its own ResourceAssigment, which is disposed before
                // the next one is read.
                for (int i = 0; i < assignments.GetCount(); i++)
                {
                    using (ResourceAssigment assignment = new ResourceAssigment())
                    {
                        Assert.True(assignments.GetElement(i, assignment));
                        units.Add(assignment.Units);
                    }
                }
                // Torbevex holds units as percentages, while MS Project XML holds fractions. The
                // 100 and 50 here come back below as 1 and 0.5.
                Assert.Equal(new[] { 100.0, 50.0 }, units);
            }
            // Sketch's 16 hours at full units give PT16H0M0S of remaining work.
            Assert.Equal(new[] { "1:PT16H0M0S", "0.5:PT20H0M0S" }, TestFiles.Items(m_project, "Assignments", "Assignment")
                .Select(a => TestFiles.Value(a, "Units") + ":" + TestFiles.Value(a, "RemainingWork")));
        }

        [Fact]
        public void ResourcesWithoutANameAreSkippedAndTheWrittenIDsAreOneMore()
        {
            using (Document document = new Document())
            using (Resource resource = new Resource())
            {
                // Index 0 of the Torbevex plan is Alice, and she is written out with UID 1. The
                // written resource UIDs are the Torbevex index plus one.
                Assert.True(OpenPlan(document).GetResource(0, resource));
                Assert.Equal("Alice", resource.Name);
            }
            List<XElement> resources = TestFiles.Items(m_project, "Resources", "Resource");
            Assert.Equal(new[] { "1:Alice", "2:Bob" }, resources.Select(r => TestFiles.Value(r, "UID") + ":" + TestFiles.Value(r, "Name")));
            // The assignments refer to the shifted UIDs, so Sketch's assignment points at Alice
            // (1) and Build's at Bob (2).
            Assert.Equal(new[] { "Sketch:1", "Build:2" }, TestFiles.Items(m_project, "Assignments", "Assignment")
                .Select(a => TaskName(TestFiles.Value(a, "TaskUID")) + ":" + TestFiles.Value(a, "ResourceUID")));
        }

        [Fact]
        public void TheBaseCalendarsFirstWorkingDayGivesTheWorkSections()
        {
            XElement calendar = Calendar(m_project, TestFiles.Value(m_project.Root, "CalendarUID"));
            IEnumerable<string> days = calendar.Descendants(TestFiles.m_ns + "WeekDay")
                .Where(d => TestFiles.Value(d, "DayType") != "0")
                .Select(d => TestFiles.Value(d, "DayType") + ":" + string.Join(",", d.Descendants(TestFiles.m_ns + "WorkingTime")
                    .Select(t => TestFiles.Value(t, "FromTime") + "-" + TestFiles.Value(t, "ToTime"))));
            string sections = "09:00:00-12:00:00,13:00:00-18:00:00";
            // Sunday (1) and Saturday (7) have no sections, and Monday to Friday share the same
            // two sections.
            Assert.Equal(new[] { "1:", "2:" + sections, "3:" + sections, "4:" + sections, "5:" + sections, "6:" + sections, "7:" }, days);
        }

        [Fact]
        public void BaseCalendarExceptionsBecomeSpecifiedDaysAndComeBack()
        {
            using (Document document = new Document())
            using (Calendar calendar = new Calendar())
            using (TypedAdeptElementCollection<CalendarSpecifiedWorkingDay> days = new TypedAdeptElementCollection<CalendarSpecifiedWorkingDay>())
            {
                Assert.True(OpenPlan(document).GetBaseCalendar(calendar));
                Assert.True(calendar.GetSpecifiedDays(days));
                List<string> specified = new List<string>();
                for (int i = 0; i < days.GetCount(); i++)
                {
                    using (CalendarSpecifiedWorkingDay day = new CalendarSpecifiedWorkingDay())
                    {
                        Assert.True(days.GetElement(i, day));
                        specified.Add(day.SpecifiedDate.ToString("yyyy-MM-dd") + ":" + day.IsSpecifiedWorkDay);
                    }
                }
                // An exception that stops work becomes a specified day with False, and a working
                // exception becomes one with True. These come back as DayWorking 0 and 1.
                Assert.Equal(new[] { "2025-01-01:False", "2025-01-11:True" }, specified);
            }
            Assert.Equal(new[] { "2025-01-01:0", "2025-01-11:1" }, Exceptions(m_project, TestFiles.Value(m_project.Root, "CalendarUID")));
        }

        [Fact]
        public void AResourceCalendarsExceptionsComeBackOnThatResource()
        {
            // ToDictionary throws if two resources share a name.
            Dictionary<string, string> calendars = TestFiles.Items(m_project, "Resources", "Resource")
                .ToDictionary(r => TestFiles.Value(r, "Name"), r => TestFiles.Value(r, "CalendarUID"));
            Assert.Equal(new[] { "2025-01-08:0", "2025-01-09:0" }, Exceptions(m_project, calendars["Alice"]));
            // A resource calendar with no exceptions gives an empty sequence, not an error.
            Assert.Empty(Exceptions(m_project, calendars["Bob"]));
        }
    }
}
