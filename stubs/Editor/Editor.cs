// Stand-in for the maker's pattern editor (PTNGX.exe) and DXF converter (DXFConverter.exe):
// it prints its own name and its arguments, each in quotes, and exits.
using System;

namespace TELRAVIO.Editor
{
    static class Program
    {
        static void Main(string[] pArgs)
        {
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName + " " + string.Join(" ", Array.ConvertAll(pArgs, a => "\"" + a + "\"")));
        }
    }
}
