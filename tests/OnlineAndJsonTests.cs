/*
 * Tests parameters that talk to the in-memory device, and a parameter tree's trip through JSON.
 * BuildTree gives each test the same tree: a two-byte Flags block at address 1 with the bit
 * entries Enable and Alarm, a Mode byte at address 2 with Off and On texts, and a Serial spec
 * block shown as hex.
 */
using Common.SelriTec;
using Common.SelriTec.BitMasks;
using Common.SelriTec.Converters;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Exceptions;
using Common.SelriTec.Validators;
using MemoryDevice;
using Newtonsoft.Json;
using System.Linq;
using Xunit;

namespace Tests
{
    public class OnlineAndJsonTests
    {
        static CategoryParam BuildTree(MemoryCommPort port)
        {
            var root = new CategoryParam("Device");
            var flags = new StructCommParam("Flags", new byte[] { 0x00, 0x00 }) { CommPort = port, CommInfo = new MemoryCommInfo(1) };
            flags.Children.Add(new BitCommParam("Enable", 0, 0, 0));
            flags.Children.Add(new BitCommParam("Alarm", 0, 1, 2));
            var mode = new ByteCommParam("Mode", 0) { CommPort = port, CommInfo = new MemoryCommInfo(2) };
            mode.EnumSet = new EnumSet<byte>(new EnumEntry<byte>(0, "Off"), new EnumEntry<byte>(1, "On"));
            var serial = new StructSpecParam("Serial", new byte[] { 0x0A, 0x0B }) { Converter = ByteArrayToHexStringConverter.This };
            root.Children.Add(flags);
            root.Children.Add(mode);
            root.Children.Add(serial);
            return root;
        }

        [Fact]
        public void OnlineValue_IsWrittenToAndReadFromTheDevice()
        {
            var port = new MemoryCommPort();
            var root = BuildTree(port);
            var flags = (StructCommParam)root.Find("Flags");
            var alarm = (BitCommParam)flags.Children[1];
            var mode = (ByteCommParam)root.Find("Mode");

            // The device stores this block word-swapped, yet OnlineValue returns 01 04; Mode takes
            // the string "1" and turns it into byte 1.
            flags.OnlineValue = new byte[] { 0x01, 0x04 };
            mode.OnlineValue = "1";

            Assert.Equal(new byte[] { 0x04, 0x01 }, port.Read(flags.CommInfo));
            Assert.Equal(new byte[] { 0x01, 0x04 }, flags.OnlineValue);
            Assert.Equal((byte)1, mode.OnlineRawValue);
            Assert.Equal("On", mode.OnlineEnumValue);
            Assert.True(mode.IsOnline);
            // Alarm reads bit 2 of byte 1 of the online block; 04 has that bit set, so it is 1,
            // and the entry counts as online too.
            Assert.Equal((byte)1, alarm.OnlineValue);
            Assert.True(alarm.IsOnline);

            // Writing to the device directly changes nothing until ReadOnlineValue fetches the new
            // byte, after which the text turns to Off.
            port.Write(mode.CommInfo, (byte)0);
            mode.ReadOnlineValue();
            Assert.Equal("Off", mode.OnlineEnumValue);
        }

        [Fact]
        public void ReadOnlineValue_FailuresLeaveItOffline()
        {
            var port = new MemoryCommPort();
            // Each case marks the param online first, so the test shows that the failed read
            // resets IsOnline to false.
            void Check(ByteCommParam param, ParameterCode code)
            {
                param.IsOnline = true;
                Assert.Equal(code, Assert.Throws<SelriTecException>(param.ReadOnlineValue).Code);
                Assert.False(param.IsOnline);
            }

            // The missing port is tried with an info present and the missing info with a port
            // present, so each case fails at exactly one check.
            Check(new ByteCommParam("NoPort", 0) { CommInfo = new MemoryCommInfo(1) }, ParameterCode.NoCommPort);
            Check(new ByteCommParam("NoInfo", 0) { CommPort = port }, ParameterCode.NoCommInfo);
            // Address 9 was never written, so the device does not answer and the read fails as
            // GetOnlineValueFailed.
            Check(new ByteCommParam("NoAnswer", 0) { CommPort = port, CommInfo = new MemoryCommInfo(9) }, ParameterCode.GetOnlineValueFailed);
        }

        [Fact]
        public void Tree_SurvivesSaveAndLoad()
        {
            var port = new MemoryCommPort();
            var tree = BuildTree(port);
            ((BitCommParam)tree.Find("Flags").Children[1]).ProjectValue = (byte)1;
            ((ByteCommParam)tree.Find("Mode")).ProjectValue = (byte)1;
            ((ByteCommParam)tree.Find("Mode")).OnlineValue = (byte)1;
            // With Auto type names, interface-typed members such as CommInfo and BitMask come back
            // as MemoryCommInfo and SingleBitMask.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

            var json = JsonConvert.SerializeObject(tree, settings);
            var loaded = JsonConvert.DeserializeObject<CategoryParam>(json, settings);

            Assert.Equal(new[] { "Flags", "Mode", "Serial" }, loaded.Children.Select(x => x.Name));
            // Child order is kept, and Parent links are set again for each child while loading.
            Assert.All(loaded.Children, x => Assert.Same(loaded, x.Parent));
            var flags = (StructCommParam)loaded.Children[0];
            var alarm = (BitCommParam)flags.Children[1];
            Assert.Same(flags, alarm.Parent);
            Assert.Equal(new byte[] { 0x00, 0x04 }, flags.ProjectRawValue);
            // Alarm's project value 1 sets bit 2 of byte 1 in the project block, 00 00 to 00 04,
            // while the online block keeps its default.
            Assert.Equal(new byte[] { 0x00, 0x00 }, flags.OnlineRawValue);
            Assert.Equal(1, ((MemoryCommInfo)flags.CommInfo).Address);
            Assert.Equal(2, ((SingleBitMask)alarm.StructEntryInfo.BitMask).Bit);
            Assert.Equal(1, alarm.StructEntryInfo.ByteOffset);
            // The bit validator comes back along with the bit entry.
            Assert.IsType<BitValidator>(alarm.Validator);
            Assert.Equal((byte)1, alarm.ProjectValue);

            var mode = (ByteCommParam)loaded.Children[1];
            Assert.Equal("On", mode.ProjectEnumValue);
            // Online values are not kept: after loading, Mode's online byte is back to its default
            // 0 and it is offline, although it was written online before saving.
            Assert.Equal((byte)0, mode.OnlineRawValue);
            Assert.False(mode.IsOnline);
            Assert.Equal(2, ((MemoryCommInfo)mode.CommInfo).Address);
            // Serial still shows as hex, so its converter survives the trip too.
            Assert.Equal("0A0B", ((StructSpecParam)loaded.Children[2]).Value);
        }
    }
}
