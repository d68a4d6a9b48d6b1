using System;
using EasyIoT.Configuration;
using GenericDriver;
using EasyIoT.Core;
using EasyIoT.Zwave;
using System.Net.Sockets;
using System.Text;
namespace EasyIoT.Automation
{
    public class ScriptingInstance : ProgramBase
    {
        // change this to match your ESP IP 
        private static readonly string ESP8266_IP_ADDRESS = Environment.GetEnvironmentVariable("ESP8266_IP_ADDRESS") ?? "203.0.113.5";
        // most ESp8266 is running gpio 2 directly to LED, this means that you command the gpio in EasyIoT 
        // to 0x00 if you want the LED to switch on and 0xFF if you want it to switch off. 
        // Change ESP_GPIO to match your requierments if you have a different setup.
        private const string ESP_GPIO = "00";
        public void Setup()
        {
            EventHelper.ModuleChangedHandler((o, m, p) =>
                {
                    // Logs every module property change, not only the watched sensor, so the
                    // console shows all traffic seen by the handler.
                    Console.WriteLine(m.Domain + " " + m.Address + " in program id " + Program.ProgramId + " property " + p.Property + " value " + p.Value);
                    // Only the digital value of virtual sensor N1S0 is forwarded; any other
                    // domain, address or property is ignored.
                    if (m.Domain == "Virtual" && m.Address == "N1S0" && p.Property == "Sensor.DigitalValue")
                    {
                        sendCommand(ESP_GPIO, p.Value);
                    }
                    return true;
                }
            );
        }

        public void Run()
        {
        }

        private void sendCommand(string pin, string value)
        {
            // Builds a comma-separated line, e.g. pin "00" and value "1" give "GPIO,00,1".
            sendToServer("GPIO," + pin + "," + value);
        }
        private void sendToServer(string message)
        {
            Console.WriteLine("TCP client command:" + message);
            Int32 port = 9999;
            // Opens a new connection per command; an unreachable device throws here.
            using TcpClient client = new TcpClient(ESP8266_IP_ADDRESS, port);
            // ASCII encoding turns non-ASCII characters in the value into '?'.
            Byte[] data = Encoding.ASCII.GetBytes(message);
            using NetworkStream stream = client.GetStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            client.Close();
        }
    }
}
