using System;
using System.Runtime.InteropServices;

namespace javaCamViewer
{
    //Class used to activate programs from within our app
    public class AppLauncher
    {
        //The actual shell link
        [DllImport("shell32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, PreserveSig = true, EntryPoint = "ShellExecuteA")]
        private static extern int ShellExecute(int hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        //Path to the file we will activate
        private string appPath;

        /// <summary>
        /// Only stores the values; nothing runs until runApp.
        /// </summary>
        public AppLauncher(string sPath, string sArgs, SHOWWINDOW_STYLES iShow)
        {
            appPath = sPath;
            appArgs = sArgs;
            appShow = iShow;
        }

        //Runs the application
        public void runApp()
        {
            // A null operation uses the file's default verb, so documents open in their associated
            // program.
            ShellExecute(0, null, appPath, appArgs, getPath(), (int)appShow);
        }

        private string getPath()
        {
            // Folder before the last backslash, e.g. C:\tools\a.exe gives C:\tools; a path without
            // one gives null, so the current folder is used.
            return appPath.IndexOf("\\") >= 0 ? appPath.Substring(0, appPath.LastIndexOf("\\")) : null;
        }

        public enum SHOWWINDOW_STYLES : int
        {
            SW_SHOWHIDDEN = 0,
            SW_SHOWNORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3
        }

        private string appArgs;

        private SHOWWINDOW_STYLES appShow;

    }
}
