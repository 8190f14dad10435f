// Stand-in for the game's server: starts it on the address that 003's appsettings.json names and
// runs until stopped (Ctrl+C).
using Talvoto.BeatMyTeam.Server;

await using var server = await GameServer.StartAsync(args.FirstOrDefault());
Console.WriteLine($"Game server stand-in listening on {server.Url} (Ctrl+C to stop)");
await server.App.WaitForShutdownAsync();
