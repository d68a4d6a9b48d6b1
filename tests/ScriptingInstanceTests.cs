using System;
using System.IO;
using EasyIoT.Automation;
using EasyIoT.Core;
using Xunit;

public class ScriptingInstanceTests
{
    private static StringWriter Raise(string domain, string address, string property, string value)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        EventHelper.RaiseModuleChanged(null, new Module { Domain = domain, Address = address }, new ModuleProperty { Property = property, Value = value });
        return output;
    }

    [Fact]
    public void EveryModuleChangeIsLogged()
    {
        new ScriptingInstance().Setup();
        Assert.Contains("Virtual N1S1 in program id 0 property Sensor.DigitalValue value 1", Raise("Virtual", "N1S1", "Sensor.DigitalValue", "1").ToString());
    }
}
