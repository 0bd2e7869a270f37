/*
 * Gives each test run its own new data folder under the temp path, and turns off xUnit parallel
 * runs so tests that share game singletons run one at a time.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    /// <summary>
    /// ModuleInitializer runs once when the test assembly loads, so CRABWAR_DATA is set before any
    /// test starts.
    /// </summary>
    [ModuleInitializer]
    internal static void PointDataAtTempFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "crabwar-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("CRABWAR_DATA", folder);
    }
}
