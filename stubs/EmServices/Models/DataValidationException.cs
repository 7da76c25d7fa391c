// Stand-in for the vendor's web service client, which can't be had here.
using System;

namespace Morph.DataDrivers.EmServices.Models {
    internal class DataValidationException : Exception {
        public DataValidationException(string message, string validationSummary) : base(message) {
            ValidationSummary = validationSummary;
        }

        public string ValidationSummary { get; }
    }
}
