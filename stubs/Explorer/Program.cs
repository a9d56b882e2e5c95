// Stand-in for Windows Explorer: the program that "%WINDIR%\explorer.exe <folder>" starts. It
// does not open a window; it prints the folder it was given and the folder's entries.
using System;
using System.IO;

namespace Stubs.Explorer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string folder = String.Join(" ", args);
            Console.WriteLine("explorer: " + folder);
            if (!Directory.Exists(folder))
            {
                Console.WriteLine("explorer: the folder does not exist");
                return 1;
            }
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                Console.WriteLine("  " + Path.GetFileName(entry));
            }
            return 0;
        }
    }
}
