// The start: builds the "Menu" scene and reads one command a line from standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main()
        {
            var session = new Session(Console.Out);
            Console.WriteLine("Game started in scene \"Menu\"; type help for the commands.");
            string line;
            // The loop ends when ReadLine returns null, which happens once standard input is
            // exhausted or closed.
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    // A false result from Run ends the loop. Main returns 0 whether input ran out
                    // or Run stopped it.
                    if (!session.Run(line)) break;
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
                {
                    // Only these four exception types are printed and skipped. The loop then reads
                    // the next line, and any other exception ends the program.
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }
    }
}
