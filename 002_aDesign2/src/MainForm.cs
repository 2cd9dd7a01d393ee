/*
 * Stand-in: the designer's main window (not rebuilt), with the members that Document.LoadDocument and the
 * solution runner (003) use. It docks nothing: it keeps the printers and the documents it opened.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using aDesign2.Classes.PrinterObject;

namespace aDesign2 {
    public class MainForm {
        public static MainForm DefInstance;
        /// <summary>Set by Program.Main for the solution runner; LoadDocument then asks nothing.</summary>
        public static bool SolutionRunner;
        public static string ProductName = "aDesign";
        public static DocumentBrowser DocumentBrowser = new DocumentBrowser();

        public bool IsLoading;
        public List<Printer> Printers = new List<Printer>();
        public List<Document> Documents = new List<Document>();

        /// <summary>
        /// Opens a label document (.acc) as the runner does: as a solution document and not quiet, so its printer
        /// is taken (the runner's loads are those that LoadDocument lets pass without a prompt in runner mode).
        /// A document that LoadDocument closes (protected, or not readable) is not kept.
        /// </summary>
        public void OpenACCDocument(string path, bool solutionDocument, bool quiet) {
            var document = new Document();
            document.LoadDocument(path, quiet, solutionDocument);
            if (!document.IsDisposed)
                Documents.Add(document);
        }

        public void RefreshDocumentBrowser(object selected) {
        }
    }

    /// <summary>Stand-in: the document browser's print scaling buttons (100% checked).</summary>
    public class DocumentBrowser {
        public ToolStripMenuItem toolStripResolution100 = new ToolStripMenuItem { Checked = true };
        public ToolStripMenuItem toolStripResolution125 = new ToolStripMenuItem();
        public ToolStripMenuItem toolStripResolution150 = new ToolStripMenuItem();
    }
}
