/*
 * Stand-in: the designer's start (the designer's own window is not rebuilt). Called by the solution runner
 * (003) with "aDesignForms": sets runner mode, makes the main window's instance and returns.
 */
namespace aDesign2 {
    public static class Program {
        public static void Main(string[] args) {
            MainForm.SolutionRunner = args.Length > 0 && args[0] == "aDesignForms";
            MainForm.DefInstance = new MainForm();
        }
    }
}
