/*
 * Tests parameter trees without a device: paths and lookup, project values with conversion,
 * validation and notices, bit entries in a byte block, spec blocks shared with entries, bit masks,
 * the hex converter, localization and commands. Recorder logs each resolver call by kind and name.
 * TableLocalizeConverter finds a property's key in the table and that key's text in a fixed
 * dictionary, and returns null when either lookup misses.
 */
using Common.SelriTec;
using Common.SelriTec.BitMasks;
using Common.SelriTec.Converters;
using Common.SelriTec.DependencyResolvers;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Exceptions;
using Common.SelriTec.Localizes;
using Common.SelriTec.StructEntryInfos;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class ParamTests
    {
        /// <summary>
        /// Paths join names with the platform's directory separator.
        /// </summary>
        static readonly char Separator = Path.DirectorySeparatorChar;

        class Recorder : IDependencyResolver
        {
            public List<string> Calls { get; } = new List<string>();
            public void OnOnlineValueChanged(IParam param) => Calls.Add("online " + param.Name);
            public void OnProjectValueChanged(IParam param) => Calls.Add("project " + param.Name);
        }

        class TableLocalizeConverter : ILocalizeConverter
        {
            readonly Dictionary<string, string> _texts;
            public TableLocalizeConverter(Dictionary<string, string> texts) => _texts = texts;
            public string this[string index] => _texts.TryGetValue(index, out var text) ? text : null;
            /// <summary>
            /// Null means no translation, which leaves the text as it was; Mode keeps its name
            /// below for that reason.
            /// </summary>
            public string Localize(LocalizeTable table, string propertyName) => table.TryGetValue(propertyName, out var key) ? this[key] : null;
        }

        [Fact]
        public void Tree_GivesPathsAndFindsByRelativePath()
        {
            var root = new CategoryParam("Root");
            var first = new CategoryParam("Group");
            var second = new CategoryParam("Group");
            var mode = new ByteCommParam("Mode", 0);
            root.Children.Add(first);
            root.Children.Add(second);
            // Two siblings share the name Group, and Mode sits under the second one.
            second.Children.Add(mode);

            Assert.Same(root, mode.Parent.Parent);
            Assert.Equal($"Root{Separator}Group{Separator}Mode", mode.Path);
            // Find follows the relative path into the Group that has a Mode child, not merely the
            // first Group.
            Assert.Same(mode, root.Find($"Group{Separator}Mode"));
            // With nothing after the separator, the first Group itself is found.
            Assert.Same(first, root.Find($"Group{Separator}"));
            // An unmatched last name gives null rather than an exception.
            Assert.Null(root.Find($"Group{Separator}Other"));
        }

        [Fact]
        public void ProjectValue_ConvertsValidatesAndNotifies()
        {
            var root = new CategoryParam("Root");
            var mode = new ByteCommParam("Mode", 0) { EnumSet = new EnumSet<byte>(new EnumEntry<byte>(0, "Off"), new EnumEntry<byte>(1, "On")) };
            root.Children.Add(mode);
            var resolver = new Recorder();
            mode.DependencyResolvers.Add(resolver);
            var changed = new List<string>();
            mode.ProjectValueChanged += (sender, args) => changed.Add(args.Param.Name);
            mode.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            // The string "1" is converted to the raw byte 1, which the enum shows as On.
            mode.ProjectValue = "1";

            Assert.Equal((byte)1, mode.ProjectValue);
            Assert.Equal("On", mode.ProjectEnumValue);
            // Both ProjectValueChanged and PropertyChanged fire, and the resolver gets exactly one
            // project call.
            Assert.Contains("Mode", changed);
            Assert.Contains(nameof(mode.ProjectValue), changed);
            Assert.Equal(new[] { "project Mode" }, resolver.Calls);

            var block = new StructCommParam("Block", new byte[2]) { Converter = ByteArrayToHexStringConverter.This };
            // With the hex converter, "0A" becomes one byte, padded to the block's two bytes, so
            // it reads back as "0A00".
            block.ProjectValue = "0A";
            Assert.Equal(new byte[] { 0x0A, 0 }, block.ProjectRawValue);
            Assert.Equal("0A00", block.ProjectValue);
        }

        [Fact]
        public void BitEntry_SetsItsBitInTheProjectBlockOnly()
        {
            var defaults = new byte[] { 0x00, 0x01 };
            var block = new StructCommParam("Block", defaults);
            var bit = new BitCommParam("Bit", 0, 1, 2);
            block.Children.Add(bit);

            Assert.Equal((byte)0, bit.ProjectValue);
            // Byte 1 was 01; setting bit 2 makes it 05 in the project block only, while the online
            // block and the defaults keep 00 01.
            bit.ProjectValue = (byte)1;

            Assert.Equal((byte)1, bit.ProjectValue);
            Assert.Equal(new byte[] { 0x00, 0x05 }, block.ProjectRawValue);
            Assert.Equal(new byte[] { 0x00, 0x01 }, block.OnlineRawValue);
            Assert.Equal(new byte[] { 0x00, 0x01 }, block.DefaultValue);

            // The value 2 fails the bit validator, and the block keeps its last good value.
            var error = Assert.Throws<SelriTecException>(() => bit.ProjectValue = (byte)2);
            Assert.Equal(ParameterCode.InvalidValue, error.Code);
            Assert.Equal(new byte[] { 0x00, 0x05 }, block.ProjectRawValue);

            // An entry made without offsets has no StructEntryInfo, so even reading its project
            // value throws.
            var loose = new BitCommParam("Loose", 0);
            block.Children.Add(loose);
            Assert.Equal(ParameterCode.NoStructEntryInfo, Assert.Throws<SelriTecException>(() => loose.ProjectValue).Code);
        }

        [Fact]
        public void StructSpecParam_ConvertsAndSharesItsBlockWithEntries()
        {
            var serial = new StructSpecParam("Serial", new byte[] { 0x0A, 0x0B, 0x0C }) { Converter = ByteArrayToHexStringConverter.This };
            // Part covers bytes 1 and 2 of Serial with no bit mask, so it reads 0B 0C.
            var part = new StructSpecParam("Part", new byte[2]) { StructEntryInfo = new StructEntryInfo(1, 2, null) };
            serial.Children.Add(part);
            ISpecParam view = serial;

            Assert.Equal("0A0B0C", view.Value);
            Assert.Equal(new byte[] { 0x0B, 0x0C }, part.RawValue);

            // Setting through the interface converts "0102" back and pads it to three bytes.
            view.Value = "0102";
            Assert.Equal(new byte[] { 0x01, 0x02, 0x00 }, serial.RawValue);

            // Writing the entry changes the parent's block, whose bytes 1 and 2 become EE FF.
            part.RawValue = new byte[] { 0xEE, 0xFF };
            Assert.Equal("01EEFF", serial.Value);

            // A raw block of another length is refused, unlike the converted string above, which
            // was padded.
            var error = Assert.Throws<SelriTecException>(() => serial.RawValue = new byte[2]);
            Assert.Equal(ParameterCode.ByteArrayLengthMismatch, error.Code);
        }

        [Fact]
        public void BitMasks_SetAndGetInMultiByteFields()
        {
            var field = new byte[] { 0xFF, 0xFF, 0xFF };
            // Bits 12 to 19 cross a byte boundary: the low nibble A of 5A goes to the top half of
            // byte 1 (FF to AF), and the high nibble 5 goes to the bottom half of byte 2 (FF to
            // F5).
            var multi = new MultiBitMask(12, 19);
            multi.SetValue(ref field, new byte[] { 0x5A });
            Assert.Equal(new byte[] { 0xFF, 0xAF, 0xF5 }, field);
            // GetValue replaces the field with the extracted bytes, here a single byte.
            multi.GetValue(ref field, 1);
            Assert.Equal(new byte[] { 0x5A }, field);

            field = new byte[3];
            // Bit 23 is the top bit of byte 2, so setting it to 1 gives 80 there.
            var single = new SingleBitMask(23);
            single.SetValue(ref field, new byte[] { 1 });
            Assert.Equal(new byte[] { 0, 0, 0x80 }, field);
            single.GetValue(ref field, 1);
            Assert.Equal(new byte[] { 1 }, field);
        }

        [Fact]
        public void HexConverter_ConvertsBothWaysAndReportsBadHex()
        {
            IConverter converter = ByteArrayToHexStringConverter.This;
            var param = new StructSpecParam("Block", new byte[4]);

            Assert.Equal("0A0B", converter.Convert(param, new byte[] { 0x0A, 0x0B }));
            // ConvertBack pads the result to the param's length, four bytes here.
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0, 0 }, converter.ConvertBack(param, "0A0B"));
            // G is not a hex digit, so the failure is reported as ConvertFailed.
            Assert.Equal(ParameterCode.ConvertFailed, Assert.Throws<SelriTecException>(() => converter.ConvertBack(param, "0G")).Code);
        }

        [Fact]
        public void Localize_TranslatesNamesDescriptionsAndEnumValues()
        {
            var root = new CategoryParam("Root");
            root.LocalizeTable["Name"] = "root.name";
            var mode = new ByteCommParam("Mode", 1);
            mode.LocalizeTable["Description"] = "mode.description";
            var on = new EnumEntry<byte>(1, "On");
            on.LocalizeTable["Value"] = "mode.on";
            mode.EnumSet = new EnumSet<byte>(new EnumEntry<byte>(0, "Off"), on);
            root.Children.Add(mode);

            // Localizing the root reaches its child and the child's enum entries.
            root.Localize(new TableLocalizeConverter(new Dictionary<string, string>
            {
                ["root.name"] = "Wurzel",
                ["mode.description"] = "Betriebsart",
                ["mode.on"] = "Ein",
            }));

            Assert.Equal("Wurzel", root.Name);
            // Mode has no Name key, so its name stays as it was.
            Assert.Equal("Mode", mode.Name);
            Assert.Equal("Betriebsart", mode.Description);
            // Project value 1 picks the On entry, whose text is now translated.
            Assert.Equal("Ein", mode.ProjectEnumValue);
        }

        [Fact]
        public void Execute_RaisesCommandExecuted()
        {
            var command = new ByteCommParam("Reset", 0);
            var target = new ByteCommParam("Target", 0);
            command.DependencyParams.Add(target);
            IParam executed = null;
            IEnumerable<IParam> dependencies = null;
            // The handler receives the command itself and its dependency params.
            command.CommandExecuted += (param, dependencyParams) => (executed, dependencies) = (param, dependencyParams);

            // The event fires even though the command has no port or info.
            command.Execute();

            Assert.Same(command, executed);
            Assert.Equal(new IParam[] { target }, dependencies);
        }
    }
}
