/*
 * Builds a small parameter tree on an in-memory device, sets project and online values, and prints
 * every node. It then saves the tree as JSON to the file named by the first argument and prints
 * the tree loaded back from it. TypeNameHandling.Auto writes type names where the declared type is
 * abstract or an interface, so children, infos and converters come back as their own classes.
 */
using Common.SelriTec;
using Common.SelriTec.Converters;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Utilities;
using MemoryDevice;
using Newtonsoft.Json;
using System;
using System.IO;

namespace CommonSelriTec.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = new MemoryCommPort();
            var root = new CategoryParam("Device");
            // Flags and Mode share one port, at device addresses 1 and 2.
            var flags = new StructCommParam("Flags", new byte[2]) { CommPort = port, CommInfo = new MemoryCommInfo(1) };
            flags.Children.Add(new BitCommParam("Enable", 0, 0, 0));
            // Alarm is bit 2 of byte 1 and Enable is bit 0 of byte 0, so the online bytes 01 04
            // set below give both of them 1.
            flags.Children.Add(new BitCommParam("Alarm", 0, 1, 2));
            var mode = new ByteCommParam("Mode", 0) { CommPort = port, CommInfo = new MemoryCommInfo(2) };
            mode.EnumSet = new EnumSet<byte>(new EnumEntry<byte>(0, "Off"), new EnumEntry<byte>(1, "On"), new EnumEntry<byte>(2, "Auto"));
            root.Children.Add(flags);
            root.Children.Add(mode);
            // Serial is a spec value with no port; the hex converter shows its bytes as 0A0B0C.
            root.Children.Add(new StructSpecParam("Serial", new byte[] { 0x0A, 0x0B, 0x0C }) { Converter = ByteArrayToHexStringConverter.This });

            // A project value stays local and is never sent to the device, so Mode's project text
            // becomes On.
            mode.ProjectValue = (byte)1;
            // The device keeps this block word-swapped as 04 01, yet OnlineValue gives back 01 04,
            // as the tests show.
            flags.OnlineValue = new byte[] { 0x01, 0x04 };
            // Each OnlineValue write goes to the device and reads the value back from it.
            mode.OnlineValue = (byte)2;
            Print(root);

            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, Formatting = Formatting.Indented };
            File.WriteAllText(args[0], JsonConvert.SerializeObject(root, settings));
            Console.WriteLine($"Saved to {args[0]}; loaded back:");
            Print(JsonConvert.DeserializeObject<CategoryParam>(File.ReadAllText(args[0]), settings));
        }

        static void Print(IParam param)
        {
            // Comm parameters print both sides with their enum text, spec parameters print one
            // value, and any other node prints only its path.
            if (param is ICommParam comm)
                Console.WriteLine($"{param.Path}: project {Text(comm.ProjectValue)} {comm.ProjectEnumValue}, online {Text(comm.OnlineValue)} {comm.OnlineEnumValue}");
            else if (param is ISpecParam spec)
                Console.WriteLine($"{param.Path}: {Text(spec.Value)}");
            else
                Console.WriteLine(param.Path);

            foreach (var child in param.Children)
                Print(child);
        }

        /// <summary>
        /// Byte blocks print as hex, so 01 04 prints as 0104; a null value prints as empty text.
        /// </summary>
        static string Text(object value) => value is byte[] bytes ? ParamUtility.ByteArrayToHexString(bytes) : value?.ToString();
    }
}
