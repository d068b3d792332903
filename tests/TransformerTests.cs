/*
 * Checks the AdmUnknown transformer against one small parameter document. Reading gives the bus
 * categories as active protocols in document order, the first of them as the address protocol, and
 * the tag and slave address. Changing the address rewrites only the slave address attribute, and
 * GetUnknownAddress picks the entry whose payload is an FAUnknownDeviceAddress.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using FA;
using Welbetor.Transformer.Unknown;
using Xunit;

namespace Tests
{
    public class TransformerTests
    {
        const string First = "11111111-2222-3333-4444-555555555555";
        const string Second = "66666666-7777-8888-9999-000000000000";
        /// <summary>
        /// Kept as its own constant so that tests can drop the slave address element from Document
        /// with a plain Replace.
        /// </summary>
        const string SlaveAddress = "<SlaveAddress slaveAddress=\"5\" />";
        const string Document =
            "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
            "<DtmDevice fdt:tag=\"TT-101\"><BusInformation>" +
            "<BusCategory busCategory=\"" + First + "\" /><BusCategory busCategory=\"" + Second + "\" />" +
            SlaveAddress + "</BusInformation></DtmDevice></FDT>";

        readonly FAAdmDtmParameterSchemaTransformer transformer = new FAAdmDtmParameterSchemaTransformer();

        [Fact]
        public void ReadGivesProtocolsTagAndSlaveAddress()
        {
            NetworkDataInfo networkDataInfo;
            List<Guid> protocols;
            AddressInfo addressInfo = transformer.ReadDeviceInformation(Document, out networkDataInfo, out protocols);

            Assert.Equal(new[] { new Guid(First), new Guid(Second) }, protocols);
            Assert.Equal(new Guid(First), addressInfo.ProtocolId);
            FAUnknownDeviceAddress address = FAAdmDtmParameterSchemaTransformer.GetUnknownAddress(addressInfo);
            Assert.Equal("TT-101", address.Tag);
            Assert.Equal(5, address.SlaveAddress);
        }

        [Fact]
        public void ReadWithoutSlaveAddressKeepsProtocolsAndNoAddress()
        {
            NetworkDataInfo networkDataInfo;
            List<Guid> protocols;
            AddressInfo addressInfo = transformer.ReadDeviceInformation(Document.Replace(SlaveAddress, ""), out networkDataInfo, out protocols);

            Assert.Equal(2, protocols.Count);
            // Without the element the address list is empty rather than null, while both protocols
            // are still read.
            Assert.Empty(addressInfo.DeviceAddresses);
        }

        [Fact]
        public void ChangeAddressWritesSlaveAddress()
        {
            AddressInfo newAddress = new AddressInfo(new Guid(First));
            newAddress.DeviceAddresses = new FdtList<DeviceAddress> { new DeviceAddress { Address = "12" } };

            string result = transformer.ChangeAddress(Document, newAddress, new List<Guid>());

            // Both sides are compared as unformatted XML text, so with address "12" the only
            // expected difference from the input is the slave address attribute value.
            Assert.Equal(Document.Replace("\"5\"", "\"12\""), XElement.Parse(result).ToString(SaveOptions.DisableFormatting));
            string withoutSlave = Document.Replace(SlaveAddress, "");
            // A document without a SlaveAddress element comes back unchanged, and a null active
            // protocol list is accepted.
            Assert.Equal(withoutSlave, XElement.Parse(transformer.ChangeAddress(withoutSlave, newAddress, null)).ToString(SaveOptions.DisableFormatting));
            newAddress.DeviceAddresses.Clear();
            // With no device addresses the document also comes back unchanged.
            Assert.Equal(Document, XElement.Parse(transformer.ChangeAddress(Document, newAddress, null)).ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void GetUnknownAddressSkipsOtherTypesAndNull()
        {
            AddressInfo addressInfo = new AddressInfo(Guid.Empty);
            FAUnknownDeviceAddress unknown = new FAUnknownDeviceAddress("TT-101", 5);
            // The DeviceAddress<string> entry comes first to show that entries of other payload
            // types are passed over.
            addressInfo.DeviceAddresses = new FdtList<DeviceAddress>
            {
                new DeviceAddress<string> { ProtocolSpecificDeviceAddress = "other" },
                new DeviceAddress<FAUnknownDeviceAddress> { ProtocolSpecificDeviceAddress = unknown }
            };

            // Assert.Same demands the very instance stored in the list, not an equal copy.
            Assert.Same(unknown, FAAdmDtmParameterSchemaTransformer.GetUnknownAddress(addressInfo));
            Assert.Null(FAAdmDtmParameterSchemaTransformer.GetUnknownAddress(null));
        }
    }
}
