using MpConvetToAdeptInterface;
using System;
using System.Windows.Forms;

namespace MpAndAdeptInterfaceApplication
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Exactly three arguments select batch mode: a direction, an input path and an output
            // path. Any other count except zero, or an unknown direction, exits without doing
            // anything and without a message.
            if (args.Length == 3)
            {
                ConvertManager mymanage = new ConvertManager();
                IConvertInterface convertInterface = mymanage.GetConvertInterface();

                // The direction is compared case-insensitively, so "MTOA" and "mtoa" both convert
                // the Mpjx file to an Torbevex file.
                if (args[0].ToLower() == "mtoa")
                {
                    convertInterface.ConvertMpjxFileToTorbevexFile(args[1], args[2]);
                }
                else if (args[0].ToLower() == "atom")
                {
                    convertInterface.ConvertTorbevexFileToMpjxFile(args[1], args[2]);
                }
            }
            else if (args.Length == 0)
            {

                    // With no arguments the window opens. Visual styles and text rendering were
                    // set above, before any form is created.
                    Application.Run(new Form1());
            }

        }
    }
}
