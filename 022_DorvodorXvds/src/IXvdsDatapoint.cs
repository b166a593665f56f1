/*
 * Describes one datapoint of a module: its identity (Id, Udi, Name), its texts, its latest value
 * in several unit forms with a Timestamp, and its category links. Bound views are told of changes
 * through INotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// A datapoint (parameter) of an xVDS module: its descriptions, values, units and subscription.
    /// </summary>
    public interface IXvdsDatapoint : INotifyPropertyChanged
    {
        IXvdsModule Module { get; }

        uint Id { get; }

        string Name { get; }

        string LongDescription { get; }

        string Units { get; }

        uint Timestamp { get; }

        string RawValue { get; }

        string EnglishValue { get; }

        string MetricValue { get; }

        string AlternateValue { get; }

        string Value { get; }

        string ValueWithUnit { get; }

        NotificationType ValueType { get; }

        IXvdsCategory Category { get; }

        string ReferenceUrl { get; }

        bool IsValidValue { get; }

        int Udi { get; }

        IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType);

        /// <summary>
        /// Subscribe and Unsubscribe report success as a bool rather than as the engine's short
        /// status code.
        /// </summary>
        bool Subscribe();

        bool Unsubscribe();

        void UpdateAttributes(DatapointAttributes attributes);

        void UpdateDescriptions();
    }
}
