using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <inheritdoc cref="IDefaultValueProvider"/>
    public class DefaultValueProvider : IDefaultValueProvider
    {
        /// <inheritdoc cref="IDefaultValueProvider.GetDefaultHomeBlocks"/>
        public IList<HomeBlockItemModel> GetDefaultHomeBlocks()
        {
            // A new list is built on each call, so changes a caller makes never reach later
            // defaults.
            return new List<HomeBlockItemModel>()
            {
                new HomeBlockItemModel()
                {
                    // CloseBy is present but hidden by default; Order starts at 2 and values stay
                    // unique, each matching bridator Id.
                    IsVisible = false, 
                    Order = 2, 
                    Id = 2L, 
                    ResourceName = "CloseBy"
                },
                new HomeBlockItemModel
                {
                    IsVisible = true, 
                    Order = 3, 
                    Id = 3L, 
                    ResourceName = "Routes"
                },
                new HomeBlockItemModel
                {
                    IsVisible = true, 
                    Order = 4, 
                    Id = 4L, 
                    ResourceName = "MyWebcams"
                },
                new HomeBlockItemModel
                {
                    IsVisible = true, 
                    Order = 5, 
                    Id = 5L, 
                    ResourceName= "Products"
                },
                new HomeBlockItemModel
                { 
                    IsVisible = true, 
                    Order = 6, 
                    Id = 6L, 
                    ResourceName = "FenrevoNews"
                }
            };
        }
    }
}
