/// <summary>
/// The program's start: `dotnet run --project example [SEED]`, then one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? int.Parse(args[0]) : null);
        Console.WriteLine("Commands: click BUTTON, choose NAME N, left NAME [K], right NAME [K], hold AXIS VALUE, wait SECONDS, look");
        string line;
        while (!host.HasQuit && (line = Console.ReadLine()) != null)
            host.Run(line);
    }
}
