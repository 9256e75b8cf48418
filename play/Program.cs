// The start: `dotnet run --project play`, then one command a line on standard input (see README).
// Save data goes to the folder in SAVE_DIR (default ./save).
using System;

static class Program
{
    static void Main()
    {
        Host.Start(Environment.GetEnvironmentVariable("SAVE_DIR") ?? "save");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
