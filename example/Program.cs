/*
 * Reads the DTM parameter document named by the first argument, then prints each active protocol
 * id and the tag and slave address found in it. When a second argument is given, it also prints
 * the document with that text written in as the new slave address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using FA;
using Welbetor.Transformer.Unknown;

namespace Example
{
    /// <summary>
    /// Does the frame application's part: reads a DTM parameter document and, given a new slave address,
    /// writes it into the document.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: Example DOCUMENT [NEW-SLAVE-ADDRESS]
        /// </summary>
        public static void Main(string[] args)
        {
            string document = File.ReadAllText(args[0]);
            FAAdmDtmParameterSchemaTransformer transformer = new FAAdmDtmParameterSchemaTransformer();
            NetworkDataInfo networkDataInfo;
            List<Guid> activeProtocolId;
            AddressInfo addressInfo = transformer.ReadDeviceInformation(document, out networkDataInfo, out activeProtocolId);
            foreach (Guid protocol in activeProtocolId)
            {
                Console.WriteLine(string.Format("Protocol: {0}", protocol));
            }
            // Gives null when the address information holds no FAUnknownDeviceAddress entry, so
            // the next line prints a fallback message instead.
            FAUnknownDeviceAddress address = FAAdmDtmParameterSchemaTransformer.GetUnknownAddress(addressInfo);
            Console.WriteLine(address == null ? "No device address" : string.Format("Tag: {0}, slave address: {1}", address.Tag, address.SlaveAddress));
            if (args.Length > 1)
            {
                // The new address keeps the protocol that was read; the changed document is only
                // printed, and the file on disk is left as it was.
                AddressInfo newAddress = new AddressInfo(addressInfo.ProtocolId);
                newAddress.DeviceAddresses = new FdtList<DeviceAddress> { new DeviceAddress { Address = args[1] } };
                Console.WriteLine(transformer.ChangeAddress(document, newAddress, activeProtocolId));
            }
        }
    }
}
