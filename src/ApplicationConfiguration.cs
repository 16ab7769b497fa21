namespace DeReverbAI
{
    /// <summary>
    /// What .NET 6 and later generate for Program.Main; net48 lacks it.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
