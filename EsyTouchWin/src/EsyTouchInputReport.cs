using System;
using System.Diagnostics;
using HID_Testing;
namespace EsyTouchWin
{
    /// <summary>
    /// Lecture d'un rapport d'entrée pour un EsyTouch en essayant de déterminer la trame.
    /// </summary>
    public class EsyTouchInputReport : InputReport
    {
        private const UInt16 STX = 2;
        private const UInt16 ETX = 3;
        public static BooleanSwitch dataSwitch = new BooleanSwitch("Data", "DataAccess module");
        public EsyTouchTrame trame = new EsyTouchTrame(); //Contains informations of the datas received from the device.

        /// <summary>
        /// Instancie un rapport d'entrée
        /// </summary>
        /// <param name="oDev">Périphérique responsable des lectures</param>
        public EsyTouchInputReport(HIDDevice oDev) : base(oDev)
        {
        }
        /// <summary>
        /// Traite les données du rapport d'entrée
        /// </summary>
        public override void ProcessData()
        {
            // show Buffer
            if (dataSwitch.Enabled)
            {
                Console.WriteLine("Trame received :");
                foreach (byte b in Buffer)
                {
                    Console.Write(" ");
                    // "X8" pads each byte to eight hex digits, so 0x02 prints as 00000002.
                    Console.Write(b.ToString("X8"));
                }
            }
            // process STX
            if (Buffer.Length < 2 || Buffer[0] + Buffer[1] != STX)
            {
                if (dataSwitch.Enabled)
                {
                    Console.WriteLine("STX not Find"); //for neglix the problems of left bits
                }
                // A rejected report leaves trame holding the previous frame.
                return;
            }
            //verification of Buffer's length
            if(Buffer.Length<4)
            {
                // Unlike the other traces, this line prints whether or not the switch is on.
                Console.WriteLine("length of trame < 4");
                return;
            }
            //process ETX
            int positionETX = Buffer[2] + Buffer[3] + 2;
            // The ETX index is the sum of bytes 2 and 3 plus 2; for example, bytes 0 and 8 put ETX
            // at index 10. The length is tested first so that a too-short report is rejected
            // instead of being read past its end; ETX before index 6 leaves no room for the
            // message.
            if (Buffer.Length <= positionETX || positionETX < 6 || Buffer[positionETX] != ETX)
            {
                if (dataSwitch.Enabled)
                {
                    Console.WriteLine("ETX not Find at rang " + positionETX); //for neglix transmission errors
                }
                return;
            }
            if (dataSwitch.Enabled)
            {
                Console.WriteLine("STX Find");
            }
            trame.Key= (char) Buffer[4];
            trame.SubKey = (char)Buffer[5];
            // The message runs from index 6 up to ETX; with ETX at 10 that is 4 bytes, indices 6
            // to 9.
            int messagelength = positionETX - 6;
            byte [] message = new byte[messagelength];
            for(int i=0;i<messagelength;i++)
            {
                message[i] = Buffer[i + 6];
            }
            trame.Message = message;
            if(dataSwitch.Enabled)
            {
                Console.WriteLine(trame.ToString());
            }
        }
    }
}
