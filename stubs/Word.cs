// Stand-in for Word (Microsoft.Office.Interop.Word): a document that holds plain text, a selection over
// it, a table made from the selected text, and a save that writes the table as tab-separated lines.
// Only the members that the add-in calls; Word's optional parameters are taken as plain objects.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdWindowState { wdWindowStateNormal, wdWindowStateMaximize, wdWindowStateMinimize }
    public enum WdTableFieldSeparator { wdSeparateByTabs }
    public enum WdTableFormat { wdTableFormatNone }
    public enum WdAutoFitBehavior { wdAutoFitFixed }
    public enum WdSaveOptions { wdDoNotSaveChanges }

    public class Application
    {
        public Application()
        {
            Documents = new Documents(this);
            Running++;
        }

        /// <summary>How many instances were started and not quit: the Word processes left running.</summary>
        public static int Running { get; private set; }

        public WdWindowState WindowState { get; set; }
        public bool ScreenUpdating { get; set; }
        public bool Visible { get; set; }
        public Documents Documents { get; }
        public Selection Selection { get; internal set; }

        /// <summary>Ends this instance; a document still open is dropped unsaved.</summary>
        public void Quit(params object[] options)
        {
            Running--;
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        public Document Add()
        {
            Document document = new Document(application);
            application.Selection = new Selection(document);
            return document;
        }
    }

    public class Window
    {
        public WdWindowState WindowState { get; set; }
    }

    public class Document
    {
        internal string Text = "";
        internal List<string[]> Table;

        internal Document(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public Window ActiveWindow { get; } = new Window();

        /// <summary>Writes the table as plain text, one line a row, cells tab-separated.</summary>
        public void SaveAs2(object FileName, params object[] options)
        {
            File.WriteAllLines((string)FileName, Table.Select(row => string.Join("\t", row)));
        }

        public void Close(params object[] options)
        {
            Application.Selection = null;
        }
    }

    public class Selection
    {
        private readonly Document document;
        private int end;

        internal Selection(Document document)
        {
            this.document = document;
        }

        /// <summary>Puts the text in front of the selection and widens the selection over it.</summary>
        public void InsertBefore(string Text)
        {
            document.Text = Text + document.Text;
            end += Text.Length;
        }

        /// <summary>Makes the selected text a table: a row a line, cells split at the tab separator.</summary>
        public void ConvertToTable(object Separator, params object[] options)
        {
            string text = document.Text.Substring(0, end).TrimEnd('\n');
            document.Table = text.Split('\n').Select(line => line.Split('\t')).ToList();
        }
    }
}
