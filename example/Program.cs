// The start: the phone's part and no more. It sets up the headless phone, points the app at the
// server address given as its argument, creates the app and sends it Start, and hands each line of
// standard input to the phone as a touch (see Phone.Do), until standard input closes or Ctrl+C;
// then it sends Sleep, so that the app's properties are saved.
using System;
using System.IO;
using System.Threading;
using ElvoVan;
using ElvoVan.Helper;
using HeadlessHost;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- SERVER-URL");
    return 2;
}
Constants.BaseAddress = args[0];
var phone = new Phone(Path.Combine(
    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElvoVan", "properties.json"));
phone.Start(() => new App());

var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (sender, e) =>
{
    e.Cancel = true;
    stop.Set();
};
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        try
        {
            phone.Do(line);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }
    stop.Set();
}) { IsBackground = true }.Start();

stop.Wait();
phone.Stop();
return 0;
