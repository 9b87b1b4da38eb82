using System;
using System.IO;

namespace NorviNix.Tests
{
    /// <summary>
    /// A folder path under the temp folder, not yet created, deleted with what is in it on Dispose.
    /// </summary>
    internal sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NorviNix.Tests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(Path))
            {
                Directory.Delete(Path, true);
            }
        }
    }
}
