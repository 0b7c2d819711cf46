using System;
using GuidEncoding;
using Xunit;

namespace Enterprise.Tests
{
    public class GuidCodecTests
    {
        static readonly Guid Sample = new Guid("00112233-4455-6677-8899-aabbccddeeff");

        [Fact]
        public void EncodeGuid_DefaultKey_TakesOddBytesFlippedAndClearsTopBit()
        {
            // ToByteArray: 33 22 11 00 55 44 77 66 88 99 aa bb cc dd ee ff
            byte[] token = GuidCodec.EncodeGuid(Sample);
            // odd indexes 15,13,..,1 = ff dd bb 99 66 44 00 22, each ^0xFF, top bit cleared
            Assert.Equal(new byte[] { 0x00, 0x22, 0x44, 0x66, 0x19, 0x3b, 0x7f, 0x5d }, token);
        }

        [Fact]
        public void ToBase64Guid_IsBase64OfTheGuidBytes()
        {
            string text = GuidCodec.ToBase64Guid(Sample);
            Assert.Equal("MyIRAFVEd2aImaq7zN3u/w==", text);
            Assert.Equal(Sample, new Guid(Convert.FromBase64String(text)));
        }
    }
}
