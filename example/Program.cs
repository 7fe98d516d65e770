using System;

// The start: loads the scene, runs it until the splash is over, then one command a line from
// standard input; quit or the end of input saves PlayerPrefs and ends.
var host = new Host(args.Length > 0 ? args[0] : "save");
host.Start();
Console.WriteLine(host.Screen());
string line;
while ((line = Console.ReadLine()) != null) {
	if (Console.IsInputRedirected)
		Console.WriteLine("> " + line);
	try {
		if (!host.Do(line))
			break;
	} catch (Exception e) {
		Console.WriteLine("Exception: " + e);
	}
	Console.WriteLine(host.Screen());
}
host.Quit();
