// Stand-in for the Windows.Foundation namespaces of the Windows Runtime.
using System;
using System.Collections.Generic;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace Windows.Foundation.Collections
{
    public enum CollectionChange { Reset, ItemInserted, ItemRemoved, ItemChanged }

    public interface IVectorChangedEventArgs
    {
        CollectionChange CollectionChange { get; }
        uint Index { get; }
    }

    public delegate void VectorChangedEventHandler<T>(IObservableVector<T> sender, IVectorChangedEventArgs @event);

    public interface IObservableVector<T> : IList<T>
    {
        event VectorChangedEventHandler<T> VectorChanged;
    }

    public interface IPropertySet : IDictionary<string, object> { }
}

namespace Windows.Foundation.Metadata
{
    /// <summary>
    /// Version numbers are ignored, unlike the real check, and only the phone contract counts as
    /// present.
    /// </summary>
    public static class ApiInformation
    {
        /// <summary>The stand-in device is a phone.</summary>
        public static bool IsApiContractPresent(string contractName, ushort majorVersion, ushort minorVersion = 0)
            => contractName == "Windows.Phone.PhoneContract";
    }
}
