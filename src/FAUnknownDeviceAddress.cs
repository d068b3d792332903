namespace FA
{
    /// <summary>
    /// The address of an "AdmUnknown" device: its tag and its slave address.
    /// </summary>
    public class FAUnknownDeviceAddress
    {
        /// <summary>
        /// Creates the address of a device with the given tag and slave address.
        /// </summary>
        public FAUnknownDeviceAddress(string tag, int slaveAddress)
        {
            Tag = tag;
            SlaveAddress = slaveAddress;
        }

        /// <summary>
        /// The device tag.
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// The slave address of the device.
        /// </summary>
        public int SlaveAddress { get; }
    }
}
