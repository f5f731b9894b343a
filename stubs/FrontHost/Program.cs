// Stands in for the point-of-sale host, which is not rebuilt: sets the plug-in's context, loads
// the plug-in, and unloads it after a line or the end of standard input.
// Usage: FrontHost <terminal name> <restaurant name> <company name> <department code>
using System;
using System.IO;
using Resto.Front.Api;

PluginContext.Log = new HostLog(Console.Out);
PluginContext.Operations = new HostOperations(new Terminal { Id = Guid.NewGuid(), Name = args[0] },
    new Restaurant { Name = args[1], CompanyName = args[2], DepartmentCode = args[3] });
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();
return 0;

/// <summary>The host's log: one line for each call.</summary>
public class HostLog : ILog {
    private readonly TextWriter _writer;

    public HostLog(TextWriter writer) => _writer = writer;

    public void Info(string message) => _writer.WriteLine($"Info {message}");
    public void Warn(string message) => _writer.WriteLine($"Warn {message}");
    public void Error(string message) => _writer.WriteLine($"Error {message}");
    public void Error(string message, Exception exception) =>
        _writer.WriteLine($"Error {message} {exception.GetType().Name}: {exception.Message}");
}

public class HostOperations : IOperationService {
    private readonly Terminal _terminal;
    private readonly Restaurant _restaurant;

    public HostOperations(Terminal terminal, Restaurant restaurant) {
        _terminal = terminal;
        _restaurant = restaurant;
    }

    public Terminal GetHostTerminal() => _terminal;
    public Restaurant GetHostRestaurant() => _restaurant;
}
