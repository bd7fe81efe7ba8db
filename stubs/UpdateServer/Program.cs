// STAND-IN: the update server's console start. Usage: UpdateServer.exe [folder] [port]
// Serves the folder (default: "files" beside the exe) on http://127.0.0.1:<port>/ (default port 8091)
// until Enter is pressed or the process ends.
using System;
using System.IO;
using System.Threading;

namespace UpdateServer
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files");
      int port = args.Length > 1 ? int.Parse(args[1]) : 8091;
      using (UpdateFileServer server = new UpdateFileServer(folder, port))
      {
        server.RequestServed += Console.WriteLine;
        server.Start();
        Console.WriteLine("UpdateServer (stand-in) serving {0} on {1}", folder, server.BaseUri);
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
