using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using System.Xml;
using System.Xml.Linq;
using Logging;
using FA;

namespace Welbetor.Transformer.Unknown
{
    /// <summary>
    /// Implementation of a FdtSchemaTransformer for the "AdmUnknown" DTM.
    /// </summary>
    public class FAAdmDtmParameterSchemaTransformer : DtmParameterSchemaTransformer
    {

        static readonly XNamespace nsFDTDataTypes = "x-schema:FDTDataTypesSchema.xml";
        
        private List<Guid> mActiveProtocols;
        #region DtmParameterSchemaTransformer Members

        /// <summary>
        /// Changes the network address information stored within the DTM parameter document.
        /// The way how the addressing is stored within the parameter document is protocol dependent and implemented inside
        /// the protocol specific transformers.
        /// </summary>
        /// <param name="oldParameterDocument">The old DTM parameter document.</param>
        /// <param name="newAddress">The new network address information.</param>
        /// <param name="activeProtocolId">The id of the protocol that the newAddress relates to.</param>
        /// <returns>
        /// The new DTM parameter document.
        /// </returns>
        public override string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId)
        {
            // The protocol list is stored but not used when writing the address.
            mActiveProtocols = activeProtocolId;
            // Only the first device address is used; an empty DeviceAddresses list gives no address.
            String newAddr = newAddress.DeviceAddresses.FirstOrDefault()?.Address;
            XElement root = GetRootFromXml(oldParameterDocument);

            XElement DtmDevice = GetElementWithCheck(root, NsParameters, "DtmDevice");
            // The address is written only when there is one and DtmDevice, BusInformation,
            // SlaveAddress and its slaveAddress attribute all exist; else the document comes back
            // unchanged.
            if (DtmDevice != null)
            {
                //for ver1.0 DtmDevice can have BusInformation
                XElement BusInformation = DtmDevice.Element(NsParameters + "BusInformation");
                if (BusInformation != null)
                {
                    XElement SlaveAddress = BusInformation.Element(NsParameters + "SlaveAddress");
                    if (SlaveAddress != null)
                    {
                        XAttribute slaveAddr = SlaveAddress.Attribute("slaveAddress");
                        if (slaveAddr != null && newAddr != null)
                        {
                            slaveAddr.SetValue(newAddr);
                        }
                    }
                }
            }
            // The full document text is logged on every call, so the log grows with the document
            // size.
            Logger.LogInternalMessage(InternalLogCategory.InterfaceActions, string.Format("DTM Parameter: {0}", root.ToString()), "Welbetor.Transformer.Unknown.FAUnknownDtmParameterSchemaTransformer", "ChangeAddress()");
            return root.ToString();
        }

        public override string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newAddress, List<Guid> activeProtocolId)
        {
            string result = string.Empty;
            try
            {
                newAddress.Verify();
            }
            catch (Exception)
            {
            }
            try
            {
                XElement oldroot = GetRootFromXml(oldParameterDocument);
            }
            catch (Exception)
            {
            }

            return result;
        }

        protected override XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId)
        {
            XElement result = null;

            return result;
        }

        protected override void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            activeProtocolId = new List<Guid>();
            addressInfo = new AddressInfo(new Guid());
            addressInfo.DeviceAddresses = new FdtList<DeviceAddress>();

            // The element is copied into an XmlDocument so the lookups can use XPath local-name()
            // tests, which match the elements whatever namespace they carry.
            XmlDocument document = new XmlDocument();
            document.Load(root.CreateReader());

            XmlNodeList GUIDNodes = document.SelectNodes("//*[local-name()='BusCategory']");
            foreach (XmlNode node in GUIDNodes)
            {
                // Every BusCategory element must carry a busCategory attribute holding a GUID
                // string; a missing attribute or a malformed value throws here, outside the try
                // below, and ends the whole read.
                string value = node.Attributes.GetNamedItem("busCategory").Value;

                activeProtocolId.Add(new Guid(value));
            }
            // With no BusCategory elements the list stays empty and ProtocolId becomes Guid.Empty.
            addressInfo.ProtocolId = activeProtocolId.FirstOrDefault();

            try
            {
                // Both lookups sit in one try: a missing SlaveAddress or DtmDevice node or
                // attribute, or a slave address that is not an integer, skips the device address
                // entirely and only logs the stack trace.
                XmlNode SlaveAddress = document.SelectSingleNode("//*[local-name()='SlaveAddress']").Attributes.GetNamedItem("slaveAddress");
                // The tag is looked up by its prefixed attribute name "fdt:tag", so it is found
                // only when the document uses that prefix.
                XmlNode DtmDeviceTAG = document.SelectSingleNode("//*[local-name()='DtmDevice']").Attributes.GetNamedItem("fdt:tag"); //its hideous but SelectSingleNode() can't find it "hanging off" the root node
                DeviceAddress<FAUnknownDeviceAddress> UnknownDeviceAddress = new DeviceAddress<FAUnknownDeviceAddress>();
                UnknownDeviceAddress.ProtocolSpecificDeviceAddress = new FAUnknownDeviceAddress(DtmDeviceTAG.Value,int.Parse(SlaveAddress.Value));
                addressInfo.DeviceAddresses.Add(UnknownDeviceAddress);
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format("DTM Parameter: {0}", ex.StackTrace), "Welbetor.Transformer.Unknown.FAUnknownDtmParameterSchemaTransformer", "ChangeAddress()");
            }            

        }

        public override Guid[] ProtocolId
        {
            get { return null; }
        }

        #endregion
        /// <summary>
        /// Returns the first FAUnknownDeviceAddress found, or null when addressInfo, its address
        /// list, or a matching entry is missing.
        /// </summary>
        public static FAUnknownDeviceAddress GetUnknownAddress(AddressInfo addressInfo)
        {
            FAUnknownDeviceAddress unknownAddress = null;
            if (addressInfo != null)
            {
                if (addressInfo.DeviceAddresses == null)
                {
                    return null;
                }
                foreach (DeviceAddress deviceAddress in addressInfo.DeviceAddresses)
                {
                    // Entries of other address types are skipped, so a list that mixes protocols
                    // still yields the unknown-device address.
                    if (deviceAddress is DeviceAddress<FAUnknownDeviceAddress>)
                    {
                        unknownAddress = (deviceAddress as DeviceAddress<FAUnknownDeviceAddress>).ProtocolSpecificDeviceAddress;
                        break;
                    }
                }
            }
            return unknownAddress;
        }
   }
}
