using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example as a new run of the program and plays it with its own commands.
/// </summary>
static class Play
{
    public static StringWriter Output;
    public static string Data;

    /// <summary>
    /// A new run: the game's statics are cleared as in a new process; the saved data stays when
    /// the same folder is given again.
    /// </summary>
    public static void Start(string data = null)
    {
        foreach (var type in typeof(TitleController).Assembly.GetTypes())
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        Output = new StringWriter();
        Console.SetOut(Output);
        Data = data ?? Directory.CreateTempSubdirectory().FullName;
        Program.Start(Data);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Program.Command(command);
    }

    public static GameObject Find(string name) => Program.Find(name);

    public static T Get<T>(string name) where T : Component => Program.Find(name).GetComponent<T>();
}
