// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Diagnostics;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxLogisticUnitIDProvider : IPmxLogisticUnitIDProvider
    {
        /// <summary>Extension digit 0, the company prefix and the next serial of the company, 17
        /// digits in all, then the GS1 check digit.</summary>
        public GenerateNewLogisticUnitSSCCResult GenerateNewLogisticUnitSSCC(ConnectionParams session)
        {
            return WmsState.Run(session, c =>
            {
                string prefix = c.CompanyPrefix ?? throw new Exception("Company " + c.Name + " has no company prefix");
                string serial = c.NextSsccSerial.ToString();
                if (serial.Length > 16 - prefix.Length)
                    throw new Exception("The SSCC serials of company " + c.Name + " are used up");
                string digits = "0" + prefix + serial.PadLeft(16 - prefix.Length, '0');
                c.NextSsccSerial++;
                return new GenerateNewLogisticUnitSSCCResult { SSCC = digits + CheckDigit(digits) };
            });
        }

        public void PrintLUID(ConnectionParams session, PrintLUIDParams printLUIDParams)
        {
            WmsState.Run(session, c =>
            {
                c.LuidLines(printLUIDParams.Luid);
                string entry = string.Format("{0:s} LUID {1} printed on {2}", DateTime.Now, printLUIDParams.Luid, printLUIDParams.PrinterName);
                c.PrintLog.Add(entry);
                Trace.WriteLine("Company " + c.Name + ": " + entry);
            });
        }

        /// <summary>GS1 mod 10: weights 3, 1, 3, ... from the right.</summary>
        private static int CheckDigit(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
                sum += (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
            return (10 - sum % 10) % 10;
        }
    }
}
