// The host's part: builds one screen's scene, then runs one command a line from standard input and
// prints the scene after each. The engine's log goes to standard error.
using System;

var screen = Screen.Open(args.Length > 0 ? args[0] : string.Empty);
if (screen == null)
{
	Console.WriteLine("unknown screen; one of: " + string.Join(", ", Screen.Names));
	return 1;
}
Console.Write(screen.Print());
string line;
while ((line = Console.ReadLine()) != null)
{
	try
	{
		if (!screen.Run(line.Trim()))
		{
			Console.WriteLine("unknown command: " + line);
			continue;
		}
	}
	catch (Exception e) when (e is FormatException || e is ArgumentException)
	{
		Console.WriteLine(line + ": " + e.Message);
		continue;
	}
	Console.Write(screen.Print());
}
return 0;
