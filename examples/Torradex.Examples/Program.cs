using System;

namespace Torradex.Examples
{
    /// <summary>
    /// One short example per library, chosen by the verb on the command line.
    /// Each verb is a partial method written in that library's own example file.
    /// </summary>
    static partial class Program
    {
        static partial void Entities(string[] args);
        static partial void Wcf(string[] args);
        static partial void Excel(string[] args);
        static partial void Im(string[] args);
        static partial void Controls(string[] args);
        static partial void Report(string[] args);

        [STAThread]
        static int Main(string[] args)
        {
            string verb = args.Length > 0 ? args[0] : "";
            switch (verb)
            {
                case "entities": Entities(args); break;
                case "wcf": Wcf(args); break;
                case "excel": Excel(args); break;
                case "im": Im(args); break;
                case "controls": Controls(args); break;
                case "report": Report(args); break;
                default:
                    Console.WriteLine("usage: Torradex.Examples entities|wcf|excel|im|controls|report");
                    return 1;
            }
            return 0;
        }
    }
}
