// Does for the app's own map control (CustomBasemap) what its map renderer does on a phone: reports
// the map ready, the region it shows after each move, and taps on its pins.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// The renderer of the maps on the shown pages.
    /// </summary>
    public static class HeadlessMapRenderer
    {
        private static readonly ConditionalWeakTable<CustomBasemap, object> _maps = new ConditionalWeakTable<CustomBasemap, object>();

        private static readonly ConditionalWeakTable<CustomPin, CustomBasemap> _pins = new ConditionalWeakTable<CustomPin, CustomBasemap>();

        /// <summary>
        /// Renders each map below the element that has no renderer yet.
        /// </summary>
        public static void Attach(Element root)
        {
            foreach (var map in Descendants(root).OfType<CustomBasemap>())
            {
                if (_maps.TryGetValue(map, out _))
                {
                    continue;
                }
                _maps.Add(map, null);
                map.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Map.VisibleRegion))
                    {
                        map.CurrentlyVisibleRegion = map.VisibleRegion;
                    }
                };
                ((INotifyCollectionChanged)map.Pins).CollectionChanged += (sender, e) =>
                {
                    foreach (var pin in e.NewItems?.OfType<CustomPin>() ?? Enumerable.Empty<CustomPin>())
                    {
                        if (!_pins.TryGetValue(pin, out _))
                        {
                            pin.MarkerClicked += (p, args) => { if (_pins.TryGetValue(pin, out var owner)) owner.OnPinClicked(pin); };
                        }
                        _pins.AddOrUpdate(pin, map);
                    }
                };
                map.OnMapReady();
                map.CurrentlyVisibleRegion = map.VisibleRegion;
            }
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                yield return child;
                foreach (var grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
