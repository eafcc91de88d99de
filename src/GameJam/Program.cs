/*
 * Main calls StartGame, which hands control to MyGame.StartGame; ResolveAssembly loads GXPEngine
 * and Waves from fixed paths relative to the working directory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace GameJam
{
    public class Program
    {

        /// Loads all external references.
        static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            Console.WriteLine("AssemblyResolve: " + e.Name);

            if (e.Name.StartsWith("GXPEngine,"))
                return Assembly.LoadFrom("../../GXPEngine/Bin/GXPEngine.dll");

            else if (e.Name.StartsWith("Waves"))
                return Assembly.LoadFrom("../../Model/Bin/Waves.dll");

            return null;
        }

        static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
            StartGame();
        }

        /// <summary>
        /// NoInlining keeps StartGame a separate method, so the types it references are loaded when
        /// it is compiled rather than when Main is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void StartGame()
        {
            MyGame.StartGame();
        }
    }
}
