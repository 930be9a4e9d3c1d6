namespace MarkerCore.Tests
{
    using Xunit.Runner.InProc.SystemConsole;

    /// <summary>
    /// Runs the tests as xunit's generated entry point does, but without the watchdog that
    /// ConsoleRunner.Run leaves on the thread pool at the end: under Mono the runtime's shutdown
    /// could abort it while it set up its timer, and the process then crashed after the tests.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            using (ConsoleRunner runner = new ConsoleRunner(args))
            {
                return runner.EntryPoint().GetAwaiter().GetResult();
            }
        }
    }
}
