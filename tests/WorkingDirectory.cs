using System;
using System.IO;
using Xunit;

// The program keeps its files in the working directory, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tr_app_desktop_weight_capture.Tests {
    /// <summary>
    /// Runs each test in a fresh temporary working directory.
    /// </summary>
    public abstract class WorkingDirectory : IDisposable {
        private readonly string previous = Environment.CurrentDirectory;
        protected readonly string folder = Directory.CreateTempSubdirectory("weight_capture_").FullName;

        protected WorkingDirectory() {
            Environment.CurrentDirectory = folder;
        }

        public void Dispose() {
            Environment.CurrentDirectory = previous;
            Directory.Delete(folder, true);
        }
    }
}
