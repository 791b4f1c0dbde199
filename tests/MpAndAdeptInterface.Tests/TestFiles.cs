using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MpConvetToAdeptInterface;
using Xunit;

namespace MpAndAdeptInterface.Tests
{
    /// <summary>
    /// The tests' data files, fresh output paths, and reading the MS Project XML files written.
    /// </summary>
    internal static class TestFiles
    {
        internal static readonly XNamespace m_ns = "http://schemas.microsoft.com/project";

        /// <summary>
        /// Opens this process's connection to the X display, which Mono's Windows Forms keeps to the
        /// end. Xvfb resets whenever its last client leaves, and a program that connects during a
        /// reset can't open the display; while this process stays connected, it never resets.
        /// </summary>
        internal static void KeepDisplayOpen()
        {
            Application.EnableVisualStyles();
        }

        internal static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        internal static string Output(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "MpAndAdeptInterface.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// plan.xml converted to a new Torbevex file, under the given name.
        /// </summary>
        internal static string TorbevexPlan(string name)
        {
            string torbevex = Output(name);
            Assert.True(new ConvertManager().GetConvertInterface().ConvertMpjxFileToTorbevexFile(Data("plan.xml"), torbevex));
            return torbevex;
        }

        internal static List<XElement> Items(XDocument project, string list, string item)
        {
            return project.Root.Elements(m_ns + list).Elements(m_ns + item).ToList();
        }

        internal static string Value(XElement parent, string name)
        {
            return (string)parent.Element(m_ns + name);
        }

        internal static XElement Task(XDocument project, string name)
        {
            return Items(project, "Tasks", "Task").Single(t => Value(t, "Name") == name);
        }
    }
}
