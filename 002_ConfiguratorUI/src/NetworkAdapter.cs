/*
 * Holds one network adapter's identifier, name, type, status, address and description as settable
 * properties.
 */
using System;

namespace ConfiguratorUI
{
    public class NetworkAdapter
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }

    }
}
