// Stand-in for WPF's Microsoft.Win32.SaveFileDialog, compiled into the tests only (the app uses
// the real one). ShowDialog answers as a user who accepts the suggested name: FileName stays as
// the caller set it. A test that sets Cancelar gets the answer of a cancelled dialog instead.
namespace Microsoft.Win32
{
    public class SaveFileDialog
    {
        public string Title { get; set; }
        public string Filter { get; set; }
        public string FileName { get; set; }
        public int FilterIndex { get; set; }
        public string InitialDirectory { get; set; }
        public bool CheckPathExists { get; set; }

        /// <summary>
        /// Per thread, so that one test's cancel does not reach another test running in parallel.
        /// </summary>
        [System.ThreadStatic] public static bool Cancelar;

        public bool? ShowDialog()
        {
            return !Cancelar;
        }
    }
}
