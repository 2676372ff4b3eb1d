// Test helper: runs a test in a fresh load of the game and its stand-ins, as a new process of the player would have them.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

public static class Isolated
{
    // Call first in a test: outside an isolated load it runs the calling test there and returns true (the caller returns);
    // inside one it returns false and the test goes on.
    public static bool Run()
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(Isolated).Assembly) != AssemblyLoadContext.Default)
            return false;
        MethodBase test = new StackFrame(1).GetMethod();
        Invoke(test.DeclaringType, test.Name);
        return true;
    }

    // Runs that method of the tests (static, or on a new object) in a fresh load of the game.
    public static object Invoke(Type declaringType, string method, params object[] args)
    {
        GameContext context = new GameContext();
        try
        {
            Type type = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location).GetType(declaringType.FullName);
            MethodInfo m = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            return m.Invoke(m.IsStatic ? null : Activator.CreateInstance(type), args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            return null;
        }
        finally
        {
            context.Unload();
        }
    }

    // Loads the game, its stand-ins and the tests anew; xunit and the game-server stand-in stay shared.
    class GameContext : AssemblyLoadContext
    {
        public GameContext() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            if (name.Name.StartsWith("xunit") || name.Name == "GameServer" || !File.Exists(path))
                return null;
            return LoadFromAssemblyPath(path);
        }
    }
}
