// Stand-in for the phone's platform: starts the app and prints its screen after the start and
// after each line read from standard input; an empty line or the end of input closes the app.
// Work that the sync timer sends to the main thread runs before the next line is done.
using HeadlessHost;

var host = new Host();
host.Start();
Console.Write(host.Screen());

string? line;
while (!string.IsNullOrWhiteSpace(line = Console.ReadLine()))
{
    Console.WriteLine("> " + line);
    try
    {
        host.Do(line);
    }
    catch (UnknownLineException e)
    {
        Console.WriteLine(e.Message);
    }
    Console.Write(host.Screen());
}
