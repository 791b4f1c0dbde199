/*
 * A small window converts a file in either direction between the .mpp format and the .lzc tracker
 * format, with XML as the output in the second direction. Each convert button asks for an input
 * and an output path through file dialogs, stores them in the two fields, and starts a background
 * thread running ThreadProc. ThreadProc greys out the buttons through Invoke, runs the conversion
 * chosen by the input's extension, and turns the buttons back on afterwards.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using MpConvetToAdeptInterface;

namespace MpAndAdeptInterfaceApplication
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set on the UI thread before the worker starts and only read by ThreadProc, so each run
        /// uses the paths picked just before it.
        /// </summary>
        protected string  inputFileName;
        protected string  outputFileName;

        public Form1()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// Matches SetControlsProp so that method can be passed to Invoke with its bool packed into
        /// an object array.
        /// </summary>
        public delegate void SetControl(bool enable);
       

        public  void ThreadProc()
        {
            
           
            // When started from the buttons this runs on the worker thread, so InvokeRequired is
            // true; Invoke waits until the buttons are disabled before the conversion starts.
            if(this.InvokeRequired)
            {
                SetControl s=new SetControl(SetControlsProp);
                
                this.Invoke(s,new object[]{false});
            }
            else
            {
                SetControlsProp(false);
            }


            // A new converter is obtained for every run, so nothing carries over between
            // conversions.
            ConvertManager c            = new ConvertManager();
            IConvertInterface inter     = c.GetConvertInterface();
           
              
            // The direction depends only on the input extension, compared case-insensitively. For
            // "a.LZC", index is 1 and len is 5, so the 4 characters ".lzc" select tracker-to-XML.
            // Any other extension, such as ".mpp", or none, converts to the tracker format.
            int index = inputFileName.LastIndexOf('.');

            int len = inputFileName.Length;
            string extend = (index < 0) ? "" : inputFileName.Substring(index, len - index).ToLower();
            try
            {
                if (extend == ".lzc")
                {
                    inter.ConvertTorbevexFileToMpjxFile(inputFileName, outputFileName);
                }
                else
                {
                    inter.ConvertMpjxFileToTorbevexFile(inputFileName, outputFileName);
                }
            }
            catch (Exception ex)
            {
                // A file that can't be read or written ends the conversion with its message, shown
                // on the UI thread, and not the program.
                this.Invoke(new MethodInvoker(delegate { MessageBox.Show(this, ex.Message, "MS Project file convert tool"); }));
            }


            // Reached after success and after a caught failure alike, so the buttons always come
            // back unless Invoke itself throws.
            if (this.InvokeRequired)
            {
                SetControl s = new SetControl(SetControlsProp);
                this.Invoke(s, new object[] { true });
            }
            else
            {
                SetControlsProp(true);
            }
           
        }

        /// <summary>
        /// Passing false shows a waiting title and disables all three buttons, Close included; true
        /// restores the normal title and buttons.
        /// </summary>
        void SetControlsProp(bool enable)
        {
            if (enable)
            {
                this.Text = "MS Project file convert tool";
            }
            else
            {
                this.Text = "Please waiting for converting";

            }
            buttonConvertToMP.Enabled = enable;
            buttonConvetToAdept.Enabled = enable;
            buttonClose.Enabled = enable;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only .mpp files can be picked here, so ThreadProc's extension test sends them to
        /// ConvertMpjxFileToTorbevexFile.
        /// </summary>
        private void buttonConvetToAdept_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "Microsoft Project MPP files|*.mpp";
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The input path is stored even if the save dialog is then cancelled, but no
                // thread starts in that case.
                inputFileName = openFileDialog.FileName;

                SaveFileDialog saveFileDialog = new SaveFileDialog();


                saveFileDialog.Filter = "Torbevex files|*.lzc";
                saveFileDialog.FilterIndex = 0;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    outputFileName = saveFileDialog.FileName;

                    Thread t = new Thread(new ThreadStart(ThreadProc));
                    // A background thread does not keep the process alive, so closing the window
                    // ends a conversion still in progress.
                    t.IsBackground=true;
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Picking an .lzc file here makes ThreadProc take the ConvertTorbevexFileToMpjxFile
        /// branch.
        /// </summary>
        private void buttonConvertToMP_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "Torbevex files|*.lzc";
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                inputFileName = openFileDialog.FileName;

                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.Filter = "Planner (XML) files|*.xml";
                saveFileDialog.FilterIndex = 1;


                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    outputFileName = saveFileDialog.FileName;

                    Thread t = new Thread(new ThreadStart(ThreadProc));
                    t.IsBackground = true;
                    t.Start();
                }
            }

            return;
           
        }
    }
}
