// Stand-in for the FDT frame application's transformer API, which cannot be had here: only what the
// "AdmUnknown" transformer uses, and the frame's entry that runs the read of a parameter document.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Logging;

namespace Fdt
{
    /// <summary>A list of the frame application.</summary>
    public class FdtList<T> : List<T>
    {
    }
}

namespace Fdt.Dtm
{
    /// <summary>The network address information of a device.</summary>
    public class AddressInfo
    {
        /// <summary>Creates the address information of the given protocol.</summary>
        public AddressInfo(Guid protocolId)
        {
            ProtocolId = protocolId;
        }

        /// <summary>The protocol that the addresses relate to.</summary>
        public Guid ProtocolId { get; set; }

        /// <summary>The addresses of the device.</summary>
        public FdtList<DeviceAddress> DeviceAddresses { get; set; }
    }

    /// <summary>A device address.</summary>
    public class DeviceAddress
    {
        /// <summary>The address as text.</summary>
        public string Address { get; set; }
    }

    /// <summary>A device address with its protocol specific part.</summary>
    public class DeviceAddress<T> : DeviceAddress
    {
        /// <summary>The protocol specific address.</summary>
        public T ProtocolSpecificDeviceAddress { get; set; }
    }
}

namespace Fdt.Dtm.Network
{
    /// <summary>The network data of a device.</summary>
    public class NetworkDataInfo
    {
        /// <summary>Checks the network data.</summary>
        public void Verify()
        {
        }
    }
}

namespace Fdt.Dtm.IO
{
    /// <summary>The process data of a device.</summary>
    public class ProcessDataInfo
    {
    }
}

namespace Fdt.Dtm.Channels
{
    /// <summary>A communication channel.</summary>
    public class CommunicationChannelInfo
    {
    }
}

namespace Fdt.Transformers
{
    /// <summary>The base of the transformers of DTM parameter documents.</summary>
    public abstract class DtmParameterSchemaTransformer
    {
        /// <summary>The namespace of DTM parameter documents.</summary>
        protected static readonly XNamespace NsParameters = "x-schema:DTMParameterSchema.xml";

        /// <summary>Writes a new network address into a DTM parameter document.</summary>
        public abstract string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId);

        /// <summary>Writes new network data into a DTM parameter document.</summary>
        public abstract string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newAddress, List<Guid> activeProtocolId);

        /// <summary>The protocols that the transformer handles.</summary>
        public abstract Guid[] ProtocolId { get; }

        /// <summary>Creates the device information element.</summary>
        protected abstract XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId);

        /// <summary>Reads the protocol specific information of a DTM parameter document.</summary>
        protected abstract void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId);

        /// <summary>Reads the address information and the active protocols of a DTM parameter document.</summary>
        public AddressInfo ReadDeviceInformation(string parameterDocument, out NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            AddressInfo addressInfo = null;
            networkDataInfo = null;
            ReadProtocolSpecificInformationFromXml(GetRootFromXml(parameterDocument), ref addressInfo, ref networkDataInfo, out activeProtocolId);
            return addressInfo;
        }

        /// <summary>Gives the root element of a document; throws on malformed XML.</summary>
        protected XElement GetRootFromXml(string xml)
        {
            return XElement.Parse(xml);
        }

        /// <summary>Gives the named child element, or null after logging an error when it is missing.</summary>
        protected XElement GetElementWithCheck(XElement parent, XNamespace ns, string name)
        {
            XElement element = parent.Element(ns + name);
            if (element == null)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format("Element {0} not found", ns + name), GetType().FullName, "GetElementWithCheck()");
            }
            return element;
        }
    }
}
