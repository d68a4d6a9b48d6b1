// Stand-in for the home-automation server that hosts the script: the types and members it calls,
// and a Main that does the host's part.
using System;
namespace EasyIoT.Configuration { }
namespace GenericDriver { }
namespace EasyIoT.Zwave { }
namespace EasyIoT.Core
{
    public class Module
    {
        public string Domain, Address;
    }
    public class ModuleProperty
    {
        public string Property, Value;
    }
    public class ProgramInfo
    {
        public int ProgramId;
    }
    public class ProgramBase
    {
        public ProgramInfo Program = new ProgramInfo();
    }
    public static class EventHelper
    {
        private static Func<object, Module, ModuleProperty, bool> handlers;

        public static void ModuleChangedHandler(Func<object, Module, ModuleProperty, bool> handler)
        {
            handlers += handler;
        }

        public static void RaiseModuleChanged(object sender, Module module, ModuleProperty property)
        {
            handlers?.Invoke(sender, module, property);
        }
    }
    public static class Host
    {
        // Starts the script, then raises one module change a line: "Domain Address Property Value".
        public static void Main()
        {
            var script = new EasyIoT.Automation.ScriptingInstance();
            script.Setup();
            script.Run();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] f = line.Split(' ', 4);
                EventHelper.RaiseModuleChanged(script, new Module { Domain = f[0], Address = f[1] }, new ModuleProperty { Property = f[2], Value = f[3] });
            }
        }
    }
}
