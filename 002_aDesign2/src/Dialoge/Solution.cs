/*
 * Stand-in: the designer's solution form. The .acm format is not in the code, so the form does not read the
 * file: it is titled with its name and lists the documents the designer opened.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace aDesign2.Dialoge {
    public class Solution : Form {
        private readonly ListBox lstDocuments = new ListBox { Dock = DockStyle.Fill };

        public static Form LoadDocument(string solutionPath, bool runner) {
            var solution = new Solution { Text = solutionPath == "" ? "Solution" : Path.GetFileNameWithoutExtension(solutionPath) };
            solution.lstDocuments.Items.AddRange(MainForm.DefInstance.Documents.Select(d => (object) d.DocumentName).ToArray());
            solution.Controls.Add(solution.lstDocuments);
            return solution;
        }
    }
}
