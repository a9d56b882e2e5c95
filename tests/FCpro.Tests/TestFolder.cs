using System;
using System.IO;

namespace FCpro.Tests
{
    /// <summary>
    /// A new empty folder under the temp folder for one test.
    /// </summary>
    internal static class TestFolder
    {
        public static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fcpro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
