// The start: `dotnet run --project example`, then typed commands on standard input (README).
using System;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Start();
        Host.Run(Console.In);
    }
}
