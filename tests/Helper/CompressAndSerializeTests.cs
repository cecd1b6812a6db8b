/*
 * Round-trip tests for CompressHelper, XmlSerializerHerlper and StringHelper. Each test passes a
 * value through an encode and decode pair, checks that it comes back equal, and makes a few checks
 * on the encoded form. Sample and DatedSample are data-contract types used as serialization
 * inputs.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using CYLETOR.Ants.App.Helper;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Helper
{
    [DataContract]
    public class Sample
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Count { get; set; }
    }

    [DataContract]
    public class DatedSample
    {
        [DataMember] public DateTime When { get; set; }
    }

    public class CompressAndSerializeTests
    {
        [Fact]
        public void EachCompressionPairRestoresItsInput()
        {
            // The Chinese text and the dash produce multi-byte UTF-8, and the 500 repeated x's
            // make the input compressible, which the length check at the end depends on.
            string text = "防区 zone 7 — " + new string('x', 500);
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            Assert.Equal(bytes, CompressHelper.DecompressToBytes(CompressHelper.CompressToBytes(bytes)));
            Assert.Equal(text, CompressHelper.DecompressToString(CompressHelper.CompressToString(text)));
            // The pairs cross over: text compressed to bytes must decompress to the same string,
            // and bytes compressed to a string must come back as the same bytes, so both forms
            // must share one encoding.
            Assert.Equal(text, CompressHelper.DecompressToString(CompressHelper.CompressToBytes(text)));
            Assert.Equal(bytes, CompressHelper.DecompressToBytes(CompressHelper.CompressToString(bytes)));
            Assert.True(CompressHelper.CompressToBytes(bytes).Length < bytes.Length);
        }

        [Fact]
        public void JsonRewritesDatesAndRoundTrips()
        {
            var when = new DateTime(2010, 7, 10, 8, 30, 0, DateTimeKind.Local);
            string json = XmlSerializerHerlper.ObjectToSerializer(new DatedSample { When = when });
            // A local DateTime must appear in the JSON as plain yyyy-MM-dd HH:mm:ss text, not in
            // the serializer's default date form.
            Assert.Contains("\"When\":\"2010-07-10 08:30:00\"", json);
            var utc = new DateTime(2010, 7, 10, 8, 30, 0, DateTimeKind.Utc);
            json = XmlSerializerHerlper.ObjectToSerializer(new DatedSample { When = utc });
            // A UTC value is expected in local time, so the expected string depends on the
            // machine's time zone. In UTC+8, for example, 08:30 UTC must appear as 16:30.
            Assert.Contains("\"When\":\"" + utc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + "\"", json);

            var sample = new Sample { Name = "Gate", Count = 3 };
            var back = XmlSerializerHerlper.SerializerToObject<Sample>(XmlSerializerHerlper.ObjectToSerializer(sample));
            Assert.Equal("Gate", back.Name);
            Assert.Equal(3, back.Count);
        }

        [Fact]
        public void XmlRoundTripsThroughBothSerializers()
        {
            var sample = new Sample { Name = "Gate", Count = 3 };

            var contract = XmlSerializerHerlper.XmlSerializerToObject<Sample>(XmlSerializerHerlper.ObjectToXmlSerializer(sample));
            Assert.Equal("Gate", contract.Name);
            Assert.Equal(3, contract.Count);

            var plain = XmlSerializerHerlper.DeXmlSerializer<Sample>(XmlSerializerHerlper.EnXmlSerializer(sample));
            Assert.Equal("Gate", plain.Name);
            Assert.Equal(3, plain.Count);
        }

        [Fact]
        public void EncryptionRoundTripsWithItsKey()
        {
            string secret = "operator password 1";
            string cipher = StringHelper.Encrypt(secret);
            // The cipher text must consist of uppercase hexadecimal digits only.
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.NotEqual(secret, cipher);
            Assert.Equal(secret, StringHelper.Decrypt(cipher));

            string keyed = StringHelper.Encrypt(secret, "site key");
            // Encrypting with a different key must change the output, and decrypting needs that
            // same key.
            Assert.NotEqual(cipher, keyed);
            Assert.Equal(secret, StringHelper.Decrypt(keyed, "site key"));
        }
    }
}
