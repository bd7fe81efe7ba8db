// STAND-IN: the router stand-in's console start. Usage: Router.exe [port] [password] [state file]
// Serves http://127.0.0.1:<port>/tr64desc.xml (default port 49000, password "0000", state "router-state.txt" beside
// the exe) until Enter is pressed or the process ends.
using System;
using System.IO;
using System.Threading;

namespace Router
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      int port = args.Length > 0 ? int.Parse(args[0]) : 49000;
      string password = args.Length > 1 ? args[1] : "0000";
      string stateFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "router-state.txt");
      using (RouterServer server = new RouterServer(port, password, File.ReadAllLines(stateFile)))
      {
        server.Start();
        Console.WriteLine("Router (stand-in) on {0}", server.DescriptionUri);
        if (Console.IsInputRedirected)
        {
          Thread.Sleep(Timeout.Infinite);
        }
        Console.ReadLine();
      }
      return 0;
    }
  }
}
