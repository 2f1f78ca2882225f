using System;
using AlnoVel;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            foreach (Device device in new DeviceCollection("simu://"))
            {
                Console.WriteLine("Dev{0}: {1} AI, {2} AO channels", device.GetIndex(),
                    device.GetNumberOfAISingleEndedChannels(), device.GetNumberOfAOChannels());
            }

            Session output = new Session();
            output.CreateChannels(SessionType.AO, "simu://Dev0/Ao0:1");
            AnalogScaledWriter writer = new AnalogScaledWriter(output.GetDataStream());
            // Rows are scans and columns are channels: 3 rows for the 3 scans, 2 columns for Ao0
            // and Ao1.
            writer.WriteMultipleScans(3, new double[,] { { 0.5, -0.5 }, { 1.0, -1.0 }, { 1.5, -1.5 } });

            Session input = new Session();
            input.CreateChannels(SessionType.AI, "simu://Dev0/Ai0:1");
            AnalogScaledReader reader = new AnalogScaledReader(input.GetDataStream());
            double[,] scans = reader.ReadMultipleScans(3);
            for (int scan = 0; scan < scans.GetLength(0); scan++)
            {
                Console.WriteLine("scan {0}: {1} V, {2} V", scan, scans[scan, 0], scans[scan, 1]);
            }

            output.Dispose();
            input.Dispose();
        }
    }
}
