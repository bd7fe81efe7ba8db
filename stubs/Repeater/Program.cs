// STAND-IN: the repeater stand-in's console start. Usage: Repeater.exe [port] [serial number] [firmware version] [image folder]
// Serves http://127.0.0.1:<port>/html/getstatus.cgi and /html/management/uploadimage.cgi (default port 8081, serial
// "S100", version "1.0", images into "images" beside the exe) until Enter is pressed or the process ends.
using System;
using System.IO;
using System.Threading;

namespace Repeater
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      int port = args.Length > 0 ? int.Parse(args[0]) : 8081;
      string serial = args.Length > 1 ? args[1] : "S100";
      string version = args.Length > 2 ? args[2] : "1.0";
      string images = args.Length > 3 ? args[3] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images");
      using (RepeaterServer server = new RepeaterServer(port, serial, version, images))
      {
        server.Start();
        Console.WriteLine("Repeater (stand-in) on {0}", server.Address);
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
