namespace App
{
    /// <summary>
    /// Runs a step of loading or saving. The steps run one after the other on the calling
    /// thread: each caller relies on the previous step being done when Run returns.
    /// </summary>
    internal static class BackgroundTask
    {
        internal delegate void Work();

        internal static void Run(Work work) => work();
    }
}
