// Stand-in for the game, which can't be had here: prints its folder and arguments, and leaves a log of the
// arguments in the documents folder + "Beta Reports".
using System;
using System.IO;

static class Game
{
    static void Main(string[] arguments)
    {
        Console.WriteLine(Environment.CurrentDirectory + ": " + string.Join(" ", arguments));
        string reportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Beta Reports");
        Directory.CreateDirectory(reportFolder);
        File.WriteAllText(Path.Combine(reportFolder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".log"), string.Join(" ", arguments));
    }
}
