/*
 * Covers the WinForms window, batch mode and the library call. WindowTests opens Form1 through
 * Program.Main, or through WatchedForm, a subclass that sets the input and output names and
 * records each title change and each change of the Close button's Enabled state.
 * WatchedForm.Convert runs Form1's ThreadProc on a background thread while pumping messages on the
 * test thread, and the assertions then check the title sequence and the button states. BatchTests
 * starts the built executable under mono with a direction word and two paths, then checks the exit
 * code and the output file. ConvertInterfaceTests runs both conversions through the library.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using MpAndAdeptInterfaceApplication;
using MpConvetToAdeptInterface;
using Torbevex.DLL;
using Xunit;

namespace MpAndAdeptInterface.Tests
{
    /// <summary>
    /// The window: opened by Program.Main, and its two conversions as the button handlers start them.
    /// </summary>
    public class WindowTests
    {
        public WindowTests()
        {
            TestFiles.KeepDisplayOpen();
        }

        /// <summary>
        /// Form1 with the file names set as a button handler sets them, noting each title and each
        /// change of the Close button's state.
        /// </summary>
        private class WatchedForm : Form1
        {
            /// <summary>
            /// Field initializers run before Form1's constructor, so this list already exists when
            /// the base constructor sets Text and OnTextChanged fires.
            /// </summary>
            internal readonly List<string> m_titles = new List<string>();
            internal readonly List<bool> m_closeEnabled = new List<bool>();

            internal WatchedForm(string input, string output)
            {
                inputFileName = input;
                outputFileName = output;
                Button close = (Button)Controls["buttonClose"];
                close.EnabledChanged += (sender, e) => m_closeEnabled.Add(close.Enabled);
                // Clearing drops the title set during construction, so only the titles set by the
                // conversion are recorded.
                m_titles.Clear();
            }

            protected override void OnTextChanged(EventArgs e)
            {
                m_titles.Add(Text);
                base.OnTextChanged(e);
            }

            internal void Convert()
            {
                // Reading Handle creates the window handle before the worker starts. WinForms
                // needs a handle for Invoke or BeginInvoke from another thread.
                IntPtr handle = Handle;
                Thread thread = new Thread(new ThreadStart(ThreadProc));
                // A background thread cannot keep the test process alive if a conversion hangs.
                thread.IsBackground = true;
                thread.Start();
                DateTime end = DateTime.Now.AddSeconds(60);
                while (thread.IsAlive && DateTime.Now < end)
                {
                    // DoEvents lets marshalled calls and timers run on this thread while it waits.
                    // The loop gives up after 60 seconds.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.False(thread.IsAlive, "the conversion did not end");
            }
        }

        private static void AssertConvertedOnItsThread(WatchedForm form, string output)
        {
            Assert.True(File.Exists(output));
            Assert.Equal(new[] { "Please waiting for converting", "MS Project file convert tool" }, form.m_titles);
            // Close must be disabled and then enabled exactly once.
            Assert.Equal(new[] { false, true }, form.m_closeEnabled);
            Assert.True(form.Controls.OfType<Button>().All(b => b.Enabled));
        }

        [Fact]
        public void MainWithoutArgumentsOpensTheWindowAndCloseClosesIt()
        {
            // Main is non-public and static, so reflection is used to reach it. It runs on an STA
            // thread, as WinForms requires.
            MethodInfo main = typeof(Form1).Assembly.GetType("MpAndAdeptInterfaceApplication.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Thread ui = new Thread(() => main.Invoke(null, new object[] { new string[0] }));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            Form1 form = null;
            // The loop polls up to 1000 times at 20 ms, about 20 seconds, for a visible Form1 that
            // has a handle.
            for (int i = 0; i < 1000 && form == null; i++)
            {
                Thread.Sleep(20);
                form = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.IsHandleCreated && f.Visible);
            }
            Assert.NotNull(form);
            // The form belongs to the ui thread, so its Text is read and its button clicked
            // through Invoke.
            Assert.Equal("MS Project file convert tool", (string)form.Invoke(new Func<string>(() => form.Text)));

            form.Invoke(new Action(() => ((Button)form.Controls["buttonClose"]).PerformClick()));
            Assert.True(ui.Join(30000), "Main did not return after Close");
        }

        [Fact]
        public void ConvertingMsProjectToTorbevexRunsOnItsThreadAndEnablesTheButtonsAgain()
        {
            string output = TestFiles.Output("plan.lzc");
            using (WatchedForm form = new WatchedForm(TestFiles.Data("plan.xml"), output))
            {
                form.Convert();
                AssertConvertedOnItsThread(form, output);
            }
            using (Document document = new Document())
            {
                // Opening the output with Document checks that a readable Torbevex file was
                // written.
                Assert.True(document.OpenFile(output));
            }
        }

        [Fact]
        public void ConvertingTorbevexToMsProjectRunsOnItsThreadAndEnablesTheButtonsAgain()
        {
            // The upper-case .LZC extension must be accepted as a Torbevex input.
            string input = TestFiles.TorbevexPlan("plan.LZC");
            string output = TestFiles.Output("plan.xml");
            using (WatchedForm form = new WatchedForm(input, output))
            {
                form.Convert();
                AssertConvertedOnItsThread(form, output);
            }
            Assert.Equal("Sketch", TestFiles.Value(TestFiles.Items(XDocument.Load(output), "Tasks", "Task")[2], "Name"));
        }

        [Fact]
        public void AConversionThatThrowsShowsItsMessageAndEnablesTheButtonsAgain()
        {
            string input = TestFiles.Output("plan.xml");
            // The unclosed tag makes the input unreadable, so the conversion throws.
            File.WriteAllText(input, "<Project");
            List<string> boxes = new List<string>();
            using (WatchedForm form = new WatchedForm(input, TestFiles.Output("plan.lzc")))
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                // Closes the message box that the conversion shows, noting its caption.
                timer.Interval = 50;
                // The WinForms timer ticks on the test thread during DoEvents. It closes any open
                // form other than Form1 and records its caption.
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => !(f is Form1)).ToList())
                    {
                        boxes.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                form.Convert();
                Assert.Equal(new[] { "MS Project file convert tool" }, boxes);
                // Even after a failure, Close goes from disabled back to enabled.
                Assert.Equal(new[] { false, true }, form.m_closeEnabled);
                Assert.True(form.Controls.OfType<Button>().All(b => b.Enabled));
            }
        }
    }

    /// <summary>
    /// Batch mode: the built program under Mono with a direction and two paths.
    /// </summary>
    public class BatchTests
    {
        public BatchTests()
        {
            TestFiles.KeepDisplayOpen();
        }

        private static void RunProgram(params string[] arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono");
            // Each argument is quoted so that paths with spaces stay whole.
            start.Arguments = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MpAndAdeptInterfaceApplication.exe")
                + "\" " + string.Join(" ", arguments.Select(a => "\"" + a + "\""));
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Standard error is read to the end before waiting, so a full pipe buffer cannot
                // block the child process. A nonzero exit code reports what the program wrote
                // there.
                string errors = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.True(process.ExitCode == 0, errors);
            }
        }

        [Fact]
        public void MtoaWritesTheTorbevexFileWhateverTheCaseOfTheDirection()
        {
            string output = TestFiles.Output("plan.lzc");
            // The mixed-case "MtoA" here and the lower-case "atom" below both have to be accepted
            // as direction words.
            RunProgram("MtoA", TestFiles.Data("plan.xml"), output);
            using (Document document = new Document())
            {
                Assert.True(document.OpenFile(output));
            }
        }

        [Fact]
        public void AtomWritesTheMsProjectFile()
        {
            string input = TestFiles.TorbevexPlan("plan.lzc");
            string output = TestFiles.Output("plan.mpx");
            RunProgram("atom", input, output);
            // An MPX file begins with its "MPX," record.
            Assert.StartsWith("MPX,", File.ReadAllText(output));
        }
    }

    /// <summary>
    /// The library call, both ways.
    /// </summary>
    public class ConvertInterfaceTests
    {
        [Fact]
        public void BothConversionsReportSuccess()
        {
            IConvertInterface convert = new ConvertManager().GetConvertInterface();
            string torbevex = TestFiles.Output("plan.lzc");
            string project = TestFiles.Output("plan.xml");

            Assert.True(convert.ConvertMpjxFileToTorbevexFile(TestFiles.Data("plan.xml"), torbevex));
            Assert.True(convert.ConvertTorbevexFileToMpjxFile(torbevex, project));

            // The eight tasks of plan.xml must all survive both conversions.
            Assert.Equal(8, TestFiles.Items(XDocument.Load(project), "Tasks", "Task").Count);
        }
    }
}
