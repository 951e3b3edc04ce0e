namespace AlraVio
{
    /// <summary>
    /// Prompts for one line of text; hands on to Microsoft.VisualBasic's Interaction.InputBox.
    /// </summary>
    internal static class InputBox
    {
        /// <summary>
        /// Shows the prompt at (x, y) and returns the typed text, or "" on Cancel.
        /// </summary>
        public static string Show(string prompt, string title, string defaultResponse, int x, int y)
        {
            return Microsoft.VisualBasic.Interaction.InputBox(prompt, title, defaultResponse, x, y);
        }
    }
}
