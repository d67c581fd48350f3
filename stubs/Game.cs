// Stand-in for the game, which can't be had here: leaves a log of its arguments in the documents folder +
// "Beta Reports".
using System;
using System.IO;

static class Game
{
    static void Main(string[] arguments)
    {
        string reportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Beta Reports");
        Directory.CreateDirectory(reportFolder);
        File.WriteAllText(Path.Combine(reportFolder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".log"), string.Join(" ", arguments));
    }
}
