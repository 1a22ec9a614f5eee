// The host's part of the engine: builds the launch scene's objects and runs the engine stand-in's frame loop.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("The launch scene's scripts are not in the build yet.");
        return 0;
    }
}
