// Stand-in for the vendor's web service client, which can't be had here.
using System;

namespace Morph.DataDrivers.EmServices {
    internal class EmServicesConnectionOptions {
        // The stand-in connects to nothing, so the address, timeout and third value are not kept.
        public EmServicesConnectionOptions(Uri serviceUri, TimeSpan timeout, int version) {
        }

        public string AccessKey { get; set; }
    }
}
