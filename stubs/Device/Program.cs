// Stand-in for a phone with the app installed: launches it and takes typed commands, one a line:
//   screen | tap TEXT | type FIELD TEXT | back | wait SECONDS | quit
// BMT_DATA_DIR points the app's data folder elsewhere; BMT_PHONE_MEMORY_MB sets the phone's memory in megabytes.
// `--notification TYPE [VALUE]` launches the app as a tap on a push notification with that content does.
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.PhoneStandIn;

var notification = Array.IndexOf(args, "--notification");
string NotificationArgument(int offset) => notification >= 0 && notification + offset < args.Length ? args[notification + offset] : null;
var phone = new Phone(Console.Out);
phone.Start(NotificationArgument(1), NotificationArgument(2));
Console.WriteLine("The app is running. Commands: screen, tap TEXT, type FIELD TEXT, back, wait SECONDS, quit");

while (phone.IsRunning)
{
    Console.Write("> ");
    var line = Console.ReadLine();
    if (line == null)
        break;

    var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0)
        continue;

    var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
    try
    {
        switch (parts[0].ToLowerInvariant())
        {
            case "screen":
                Console.WriteLine(phone.Screen());
                break;
            case "tap":
                if (!phone.Tap(argument))
                    Console.WriteLine($"Nothing to tap for \"{argument}\".");
                break;
            case "type":
                var field = argument.Split(' ', 2);
                if (field.Length < 2 || !phone.Type(field[0], field[1]))
                    Console.WriteLine($"No field \"{field[0]}\" to type in.");
                break;
            case "back":
                phone.Back();
                break;
            case "wait":
                phone.Wait(double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) ? seconds : 1);
                break;
            case "quit":
                phone.Quit();
                break;
            default:
                Console.WriteLine("Commands: screen, tap TEXT, type FIELD TEXT, back, wait SECONDS, quit");
                break;
        }
    }
    catch (Exception ex) when (ex is InvalidOperationException || ex is TimeoutException)
    {
        Console.WriteLine(ex.InnerException ?? ex);
    }
}

phone.Quit();
