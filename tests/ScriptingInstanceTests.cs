/*
 * Tests drive the script through the host's event helper: each test calls Setup to register
 * handlers, raises module changes, and checks what reaches the console or a local TCP listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EasyIoT.Automation;
using EasyIoT.Core;
using Xunit;

public class ScriptingInstanceTests
{
    private static StringWriter Raise(string domain, string address, string property, string value)
    {
        // Handlers run synchronously inside RaiseModuleChanged, so everything they print lands in
        // this writer before it is returned.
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

    [Fact]
    public void DigitalValueOfN1S0IsSentToTheBoard()
    {
        // Pointing the board address at loopback makes the script's sends reach the listener
        // below.
        Environment.SetEnvironmentVariable("ESP8266_IP_ADDRESS", "127.0.0.1");
        using var listener = new TcpListener(IPAddress.Loopback, 9999);
        // Listening starts before any change is raised, so the board connection is queued and
        // Pending can see it.
        listener.Start();
        new ScriptingInstance().Setup();
        Raise("Virtual", "N1S0", "Sensor.DigitalValue", "0");
        // Handlers that other tests set up stay registered with the host and send too.
        Assert.True(listener.Pending());
        // Each queued connection must carry the same message, "GPIO,00,0" for value 0.
        do
        {
            using var client = listener.AcceptTcpClient();
            Assert.Equal("GPIO,00,0", new StreamReader(client.GetStream()).ReadToEnd());
        } while (listener.Pending());
        // An analog change on N1S0 is only logged; the final check expects no connection from it
        // or from N1S2's digital change.
        Assert.Contains("property Sensor.AnalogValue", Raise("Virtual", "N1S0", "Sensor.AnalogValue", "5").ToString());
        Raise("Virtual", "N1S2", "Sensor.DigitalValue", "1");
        Assert.False(listener.Pending());
    }
}
