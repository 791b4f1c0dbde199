// Stands in for MPXJ's reader and writer utilities (net.sf.mpxj.reader, net.sf.mpxj.writer),
// which pick a reader or writer by the file's extension.
using System;
using System.IO;

namespace net.sf.mpxj.reader
{
    public interface ProjectReader
    {
        ProjectFile read(string name);
    }

    public class ProjectReaderUtility
    {
        /// <summary>
        /// .xml and .mspdi read MS Project XML, .mpx reads MPX; .mpp and .mpd get a reader that
        /// refuses them.
        /// </summary>
        public static ProjectReader getProjectReader(string name)
        {
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".xml":
                case ".mspdi":
                    return new mspdi.MSPDIReader();
                case ".mpx":
                    return new mpx.MPXReader();
                case ".mpp":
                case ".mpd":
                    return new mpp.MPPReader();
                default:
                    throw new ArgumentException("No reader for the file " + name);
            }
        }
    }
}

namespace net.sf.mpxj.writer
{
    public interface ProjectWriter
    {
        void write(ProjectFile projectFile, string name);
    }

    public class ProjectWriterUtility
    {
        /// <summary>
        /// .xml and .mspdi write MS Project XML, .mpx writes MPX.
        /// </summary>
        public static ProjectWriter getProjectWriter(string name)
        {
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".xml":
                case ".mspdi":
                    return new mspdi.MSPDIWriter();
                case ".mpx":
                    return new mpx.MPXWriter();
                default:
                    throw new ArgumentException("No writer for the file " + name);
            }
        }
    }
}

namespace net.sf.mpxj.mpp
{
    /// <summary>
    /// A plain stand-in: .mpp and .mpd are binary and database formats that are not read here.
    /// </summary>
    internal class MPPReader : reader.ProjectReader
    {
        public ProjectFile read(string name)
        {
            throw new NotSupportedException("The file " + name + " can't be read here: .mpp and .mpd files are not "
                + "supported. Save the project as MS Project XML (.xml) and convert that file.");
        }
    }
}
