// Stands in for Prism.Core's IActiveAware (namespace Prism).
namespace Prism
{
    using System;

    /// <summary>
    /// Implemented by view models that want to know whether their view is the active one (the selected tab).
    /// </summary>
    public interface IActiveAware
    {
        /// <summary>
        /// Gets or sets whether the view is active; set by the tabbed page on selection changes.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Raised when <see cref="IsActive"/> changes.
        /// </summary>
        event EventHandler IsActiveChanged;
    }
}
