// The start: boots the game (scene Empty, which loads Start) and reads commands, one a line, from
// standard input. Usage: dotnet run --project player [DATA_FOLDER] [--seed N]
using System;
using System.IO;

string folder = null;
int? seed = null;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--seed") seed = int.Parse(args[++i]);
    else folder = args[i];
}
if (folder != null) Directory.CreateDirectory(folder);
var session = new Session(folder, seed);
Console.WriteLine(session.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Split('#')[0].Trim() != "quit")
{
    try
    {
        var screen = session.Run(line);
        if (screen != null) Console.WriteLine(screen);
    }
    catch (Exception)
    {
        Console.WriteLine("usage: click NAME | tap X Y | hold X Y S | swipe X1 Y1 X2 Y2 | wait S | quit");
    }
}
