using System;
using System.IO.Ports;

namespace LineSerialPort
{
    public class SerialPortController
    {
        private SerialPort _serialPort;

        public SerialPortController(string portName)
        {
            // These settings (9600 baud, 8N1) must match the display's own serial settings.
            _serialPort = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One);
            // Code page 1252 needs the code-pages provider on .NET, as in 006's TcpEscPosPrinter.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        public void OpenPort()
        {
            if (!_serialPort.IsOpen)
            {
                _serialPort.Open();
            }
        }

        public void WriteMessage(string type, string msg1, string msg2 = "")
        {
            if (!_serialPort.IsOpen)
            {
                throw new InvalidOperationException("The serial port is not open.");
            }

            // Any other type value sends nothing and raises no error, so a misspelled model name
            // fails silently.
            if (type == "CD7220")
            {
                // Convert form feed to string and send to port 
                _serialPort.Write("\f");

                // Initialize the display
                byte[] initCommand = { 0x1B, 0x40 };
                _serialPort.Write(initCommand, 0, initCommand.Length);

                // Set the code page to Windows (Latin I)
                byte[] codePageCommand = { 0x1B, 0x63, (byte)'W' };
                _serialPort.Write(codePageCommand, 0, codePageCommand.Length);

                // A null msg2 also takes the single-line path. A null msg1 throws when its Length
                // is read.
                if (string.IsNullOrEmpty(msg2))
                {
                    // If msg2 is empty, show msg1 and truncate to 18 chars if it is longer than 20
                    var msg1formatted = "";
                    // Texts of 19 or 20 characters are sent whole; only longer ones are cut to 18.
                    // For example, 25 characters become 18, while 20 stay 20.
                    if (msg1.Length > 20)
                    {
                        msg1formatted = msg1.Substring(0, 18);
                        byte[] msg1FormattedBuffer = System.Text.Encoding.GetEncoding(1252).GetBytes(msg1formatted);
                        _serialPort.Write(msg1FormattedBuffer, 0, msg1FormattedBuffer.Length);
                        return;
                    }
                    byte[] msg1Buffer = System.Text.Encoding.GetEncoding(1252).GetBytes(msg1);
                    _serialPort.Write(msg1Buffer, 0, msg1Buffer.Length);
                    return;

                }

                // Insert carriage return and line feed after at most 18 characters of msg1
                var msg1modified = "";
                // The first line is capped at 18 characters before CRLF moves to the second line.
                if (msg1.Length > 18)
                {
                    msg1modified = msg1.Substring(0, 18);
                    byte[] msg1LineBuffer = System.Text.Encoding.GetEncoding(1252).GetBytes(msg1modified + "\r\n");
                    _serialPort.Write(msg1LineBuffer, 0, msg1LineBuffer.Length);
                }
                else
                {
                    byte[] msg1LineBuffer = System.Text.Encoding.GetEncoding(1252).GetBytes(msg1 + "\r\n");
                    _serialPort.Write(msg1LineBuffer, 0, msg1LineBuffer.Length);
                }
                // Prepend msg2 with spaces to right-align it at 20 characters
                var spaceCount = Math.Max(0, 20 - msg2.Length);
                var rightAlignedMsg2 = new string(' ', spaceCount) + msg2;

                // Send the message to the serial port
                byte[] msg2Buffer = System.Text.Encoding.GetEncoding(1252).GetBytes(rightAlignedMsg2);

                _serialPort.Write(msg2Buffer, 0, msg2Buffer.Length);
            }

        }

        public void ClosePort()
        {
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }
        }

        public void ClearAndClosePort()
        {
            if (_serialPort.IsOpen)
            {
                // Send form feed to clear the display before closing the connection
                _serialPort.Write("\f");

                // Close the serial port
                _serialPort.Close();
            }
        }

        public void DisposePort()
        {
            // After Dispose, OpenPort cannot reopen this instance.
            _serialPort.Dispose();
        }
    }
}
