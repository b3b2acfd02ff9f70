// Starts the example host with its world and the save given on the command line (save.json beside
// the host by default), then runs the commands read from standard input, one a line.
var dir = AppContext.BaseDirectory;
var host = new Host(Path.Combine(dir, "world.json"), args.Length > 0 ? args[0] : Path.Combine(dir, "save.json"));
while (Console.ReadLine() is { } line) host.Run(line);
Host.Quit();
