// Stand-in for the USB HID library: this machine has no meter to drive. The device counts as
// connected when the environment variable USBHID_REPORTS names a file that exists. Each message
// sent makes the device answer with every line of that file, in order, as one input report: the
// line's hex bytes ("00 02 03 04"), raised through DataReceived as they are.
using System;
using System.IO;
using System.Linq;

namespace UsbHid
{
    public class UsbHidDevice
    {
        public delegate void ConnectionHandler();
        public delegate void DataReceivedHandler(byte[] data);

        public event ConnectionHandler OnConnected;
        public event ConnectionHandler OnDisConnected;
        public event DataReceivedHandler DataReceived;

        public bool IsDeviceConnected { get; private set; }

        private string reportFile;

        public UsbHidDevice(int vendorId, int productId)
        {
        }

        public bool Connect()
        {
            reportFile = Environment.GetEnvironmentVariable("USBHID_REPORTS");
            IsDeviceConnected = !string.IsNullOrEmpty(reportFile) && File.Exists(reportFile);
            ConnectionHandler handler = IsDeviceConnected ? OnConnected : OnDisConnected;
            if (handler != null) handler();
            return IsDeviceConnected;
        }

        public bool SendMessage(USB.Classes.Messaging.CommandMessage message)
        {
            if (!IsDeviceConnected) return false;
            foreach (string line in File.ReadAllLines(reportFile))
            {
                string[] hex = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (hex.Length > 0 && DataReceived != null)
                    DataReceived(hex.Select(h => Convert.ToByte(h, 16)).ToArray());
            }
            return true;
        }
    }
}

namespace UsbHid.USB.Classes.Messaging
{
    public class CommandMessage
    {
        public byte Length;
        public byte[] Data;

        public CommandMessage(byte length, byte[] data)
        {
            Length = length;
            Data = data;
        }
    }
}
