/*
 * Checks that the command CRC over the first eight bytes of a fixed command equals the two bytes
 * stored after them, high byte first.
 */
using CyvoVia;
using Xunit;

namespace CyvoVia.Tests
{
    public class UnpackTests
    {
        [Fact]
        public void FixedCommandCarriesCrcOfFirstEightBytes()
        {
            Unpack unpack = new Unpack();
            unpack.setCRCObject(new CRCClass());
            byte[] cmd = { 0x0A, 0x2E, 0, 0, 0, 0, 0, 0, 0xFC, 0x3C };
            Assert.Equal((ushort)0xFC3C, unpack.cmdcrc16(cmd, 8));
        }
    }
}
