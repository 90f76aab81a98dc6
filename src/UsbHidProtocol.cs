/*
 * Talks to one USB HID meter and collects a memory download from it. UsbHidDownload resets the
 * download fields, allocates the buffer and sends the one-byte command 5. Replies arrive through
 * DeviceDataReceived, which appends each length-prefixed payload until an end marker arrives. The
 * finished buffer is decoded as ASCII and passed, with the user id and meter name from
 * setUserInfo, to processUSBMeterData.getGlucoseRecords. Callers poll checkIfImported for the
 * resulting status, so setUserInfo must be called before the download ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using UsbHid;

namespace PrilaLio
{
    public class UsbHidProtocol
    {
        public delegate void MyDelegate(byte cmd);
        enum OK_CMD { C_NULL = 0, C_DOWNLOAD = 1, C_WRITESN = 2, C_SERIAL = 3, C_READSN = 4 };

        /// <summary>
        /// These are static and so shared by every instance; checkIfImported reports them ahead of
        /// the download flags.
        /// </summary>
        static bool timeout = false, noData = false;
        static processUSBMeterData processData = new processUSBMeterData();
        /// <summary>
        /// Static, so the user id and meter name set through one instance apply to downloads on all
        /// instances.
        /// </summary>
        static int uid = 0;
        static string meterName;
        static int cnt = 0;

        /// <summary>
        /// Selects how DeviceDataReceived treats a payload; only C_DOWNLOAD has handling, so in any
        /// other state a payload is parsed and then dropped.
        /// </summary>
        private OK_CMD okcmd = OK_CMD.C_NULL;
        private byte[] recvBuf;

        public UsbHid.UsbHidDevice Device;
        public uint downloadInd = 0;
        public bool downloading = false, downloadFinish = false;
        public byte[] downloadBuf;
        string memdata = null;

        public UsbHidProtocol(Int32 vid, Int32 pid)
        {
            this.Device = new UsbHidDevice(vid, pid);

            Device.OnConnected += DeviceOnConnected;
            Device.OnDisConnected += DeviceOnDisConnected;
            Device.DataReceived += DeviceDataReceived;

            this.Device.Connect();

            if (this.Device.IsDeviceConnected)
                this.DeviceOnConnected();
            else
                this.DeviceOnDisConnected();
        }

        public void setUserInfo(int userId, string mName)
        {
            uid = userId;
            meterName = mName;
        }

        private void DeviceDataReceived(byte[] data)
        {
            if (data == null || data.Length < 2)
                return;

            // The first two bytes give the payload length, high byte first: 0x01,0x02 gives 258. A
            // packet whose stated length exceeds the bytes that follow is dropped.
            Int32 len = data[0] * 256 + data[1];
            if (len > data.Length - 2)
                return;

            recvBuf = new byte[len];
            System.Buffer.BlockCopy(data, 2, recvBuf, 0, len);

            switch (this.okcmd)
            {
                case OK_CMD.C_DOWNLOAD:
                    if (this.downloadBuf != null)
                    {
                        // A payload that would run past the buffer end is dropped without ending
                        // the download, so downloading stays true.
                        if ((long)this.downloadInd + recvBuf.Length > this.downloadBuf.Length)
                            break;
                        System.Buffer.BlockCopy(recvBuf, 0, this.downloadBuf, (Int32)this.downloadInd, recvBuf.Length);
                        this.downloadInd += (uint)recvBuf.Length;
                        // End markers are a payload of just 0x04 or of just 0x03,0x04; the marker
                        // bytes are appended to downloadBuf before this check.
                        if (recvBuf.Length == 1 && recvBuf[0] == 0x04)
                        {
                            Debug.WriteLine("Download completed.");
                            Debug.WriteLine("Size: " + this.downloadInd.ToString());
                            this.okcmd = OK_CMD.C_NULL;

                            // Decodes the whole 0x200000-byte buffer, so the text also carries the
                            // unused zero bytes after downloadInd as NUL characters.
                            memdata = System.Text.ASCIIEncoding.ASCII.GetString(this.downloadBuf);
                            processData.getGlucoseRecords(memdata, uid, meterName);
                            
                            this.downloadFinish = true;
                            this.downloading = false;
                        }
                        if (recvBuf.Length == 2 && recvBuf[0] == 0x03 && recvBuf[1] == 0x04)
                        {
                            Debug.WriteLine("Download completed.");
                            Debug.WriteLine("Size: " + this.downloadInd.ToString());
                            this.okcmd = OK_CMD.C_NULL;

                            memdata = System.Text.ASCIIEncoding.ASCII.GetString(this.downloadBuf);

                            processData.getGlucoseRecords(memdata, uid, meterName);
                            this.downloadFinish = true;
                            this.downloading = false;
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Needs buf to hold at least the 11 header bytes and downloadInd to be at least 2, or
        /// indexing throws. It shows a message on a header mismatch, another when the last two
        /// received bytes are 0x03,0x04, and none otherwise.
        /// </summary>
        public void ProcessDownloadData(ref byte[] buf)
        {
            byte[] hdr = new byte[] { 0x01, 0x47, 0x6c, 0x75, 0x63, 0x6f, 0x73, 0x65, 0x0d, 0x0a, 0x02 };
            Int32 i = 0;
            bool err = false;

            foreach (byte t in hdr)
            {
                if (t != buf[i++])
                {
                    err = true;
                    break;
                }
            }

            if (err)
            {
                MessageBox.Show("Header incorrect!", "Status");
            }
            else
            {
                if (buf[this.downloadInd - 2] == 0x03 && buf[this.downloadInd - 1] == 0x04)
                {
                    MessageBox.Show("Download OK!", "Status");
                }
            }
        }

        private void DeviceOnDisConnected()
        {
             Debug.WriteLine("Device dis-connected.");
        }

        private void DeviceOnConnected()
        {
            Debug.WriteLine("Device connected.");
        }

        /// <summary>
        /// Formats bytes as comma-separated two-digit hex, e.g. {0x01,0xAB} gives "01,AB"; null or
        /// empty input gives an empty string.
        /// </summary>
        private static String ByteArrayToString(System.Collections.Generic.ICollection<byte> input)
        {
            String result = String.Empty;
            if (input != null && input.Count > 0)
            {
                bool first = true;
                foreach (byte b in input)
                {
                    result += first ? String.Empty : ",";
                    result += b.ToString("X2");
                    first = false;
                }
            }
            return result;
        }

        // Send command with one parameter
        public void SendCmd1(byte cmd)
        {
            // Sends the message {5} whatever cmd is and changes no download field, so replies are
            // collected only if okcmd is already C_DOWNLOAD.
            Int32 length = 1;
            byte[] buf = new byte[] { 5 }; // download command

            UsbHid.USB.Classes.Messaging.CommandMessage outCommandMessage = new UsbHid.USB.Classes.Messaging.CommandMessage((Byte)length, buf);
            this.Device.SendMessage(outCommandMessage);
           
        }

        public void UsbHidDownload()
        {
            
            if (!this.Device.IsDeviceConnected)
                return;
            this.okcmd = OK_CMD.C_DOWNLOAD;
            this.downloadInd = 0;
            this.downloadFinish = false;
            this.downloading = true;
            // A fixed 2 MiB (2,097,152-byte) buffer; each new download replaces the previous one.
            this.downloadBuf = new byte[0x200000];

            int length = 1;
            byte[] buf = new byte[] { 5 }; // download command

            UsbHid.USB.Classes.Messaging.CommandMessage outCommandMessage = new UsbHid.USB.Classes.Messaging.CommandMessage((Byte)length, buf);
            this.Device.SendMessage(outCommandMessage);
        }

        /// <summary>
        /// Later checks override earlier ones: "No Data" wins over "timeout", which wins over
        /// "wait" and "proceed". Before any download both flags are false, giving an empty string.
        /// </summary>
        public string checkIfImported()
        {
            string output="";

            if (this.downloading && !this.downloadFinish) output = "wait";
            if (!this.downloading && this.downloadFinish) output = "proceed";

            if (timeout) output = "timeout";
            if (noData) output = "No Data"; 

            return output;
        }
    }

}
