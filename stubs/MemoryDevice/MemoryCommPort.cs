// Stand-in for a device on a comm port: it keeps one byte block per address in memory, stores a
// byte block in the device's word order (word-swapped) and does not answer a read of an address
// never written.
using Common.SelriTec.Clients;
using Common.SelriTec.CommInfos;
using Common.SelriTec.Ports;
using Common.SelriTec.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MemoryDevice
{
    public class MemoryCommInfo : ICommInfo
    {
        public int Address { get; }

        public MemoryCommInfo(int address)
        {
            Address = address;
        }
    }

    public class MemoryCommPort : ICommPort
    {
        private readonly Dictionary<int, byte[]> _blocks = new Dictionary<int, byte[]>();

        public IClient Client => null;

        public byte[] Read(ICommInfo info)
        {
            var address = ((MemoryCommInfo)info).Address;
            if (!_blocks.TryGetValue(address, out var block))
                throw new TimeoutException($"No answer at address {address}.");

            return block.ToArray();
        }

        public byte[] Write(ICommInfo info, object value)
        {
            var block = ParamUtility.ValueToByteArray(value);
            if (value is byte[])
                block = ParamUtility.WordSwap(block);

            _blocks[((MemoryCommInfo)info).Address] = block;
            return block;
        }
    }
}
