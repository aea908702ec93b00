/*
 * Builds a lookup from model type to MapPinInformation. The icons in it are embedded SVG map pins
 * turned into PNG byte arrays by the drawing service. Their pixel sizes come from three diameter
 * wrappers (40, 84 and 140 by default). Each entry pairs an integer with tuples of an ascending
 * double bound and an image, ending at double.MaxValue. The table is built in the constructor and
 * rebuilt on each InitValues call. GetForType looks entries up by exact type.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// MapPinInformationProvider
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.IMapPinInformationProvider" />
    public class MapPinInformationProvider : IMapPinInformationProvider
    {
        /// <summary>
        /// Not readonly because InitValues replaces it. MapPinInformationDictionary returns the
        /// current instance, so a reference taken before a later InitValues keeps the old table.
        /// </summary>
        private Dictionary<Type, MapPinInformation> _pinInformationDictionary;
        private readonly IMapDrawingService _mapDrawingService;
        /// <inheritdoc />
        public IDictionary<Type, MapPinInformation> MapPinInformationDictionary
        {
            get => _pinInformationDictionary;
        }

        /// <inheritdoc />
        public ObservableValueWrapper<int> SmallIconDiameter { get; set; } = new ObservableValueWrapper<int>() { Value = 40 };

        /// <inheritdoc />
        public ObservableValueWrapper<int> MediumIconDiameter { get; set; } = new ObservableValueWrapper<int>() { Value = 84 };

        /// <inheritdoc />
        public ObservableValueWrapper<int> LargeIconDiameter { get; set; } = new ObservableValueWrapper<int>() { Value = 140 };

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPinInformationProvider"/> class.
        /// </summary>
        /// <param name="mapDrawingService">The map drawing service.</param>
        public MapPinInformationProvider(IMapDrawingService mapDrawingService)
        {
            // Must be assigned before InitValues, which calls the drawing service for every icon.
            _mapDrawingService = mapDrawingService;
            // Property initializers run before this body, so the diameters are already 40, 84 and
            // 140 here. Changing a diameter later only affects icons after InitValues is called
            // again.
            InitValues();
        }
        /// <inheritdoc />
        public MapPinInformation GetForType(Type type)
        {
            // A null key would make Dictionary.TryGetValue throw, so null is answered with null
            // instead.
            if (type == null)
            {
                return null;
            }
            // Matching is by exact Type, so a subclass of a listed model finds nothing. A missing
            // key leaves value at its default, null, which is returned.
            _pinInformationDictionary.TryGetValue(type, out var value);
            return value;
        }

        /// <inheritdoc />
        public void InitValues()
        {
            // Every call rasterizes all 19 icons synchronously: seven types with two or three
            // sizes each. Each diameter is passed as both width and height, so every PNG is
            // square. L files use LargeIconDiameter, M files Medium and S files Small. In each
            // array the bounds rise and end at double.MaxValue, so there is an image for any
            // double.
            _pinInformationDictionary = new Dictionary<Type, MapPinInformation>()
            {
                { typeof(ConstructionSiteModel), new MapPinInformation(3, new[] {
                    new Tuple<double, byte[]>(360, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.construction_site_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.construction_site_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value))
                })
                },
                { typeof(EChargingStationModel), new MapPinInformation(1, new[] {
                    new Tuple<double, byte[]>(220,   _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.e-charching_station_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(1083,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.e-charching_station_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.e-charching_station_S.svg", SmallIconDiameter.Value, SmallIconDiameter.Value))
                })
                },
                { typeof(ParkAndDriveModel), new MapPinInformation(1, new[] {
                    new Tuple<double, byte[]>(220,   _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.park_and_drive_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(7000,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.park_and_drive_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.park_and_drive_S.svg", SmallIconDiameter.Value, SmallIconDiameter.Value))
                })
                },
                { typeof(SalesLocationModel), new MapPinInformation(1, new[] {
                    new Tuple<double, byte[]>(220,   _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.point_of_sale_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(8500,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.point_of_sale_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.point_of_sale_S.svg", SmallIconDiameter.Value, SmallIconDiameter.Value))
                })
                },
                { typeof(ParkingInfoModel), new MapPinInformation(1, new[] {
                    new Tuple<double, byte[]>(220,   _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.take_a_break_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(7000,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.take_a_break_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.take_a_break_S.svg", SmallIconDiameter.Value, SmallIconDiameter.Value))
                })
                },
                { typeof(TrafficModel), new MapPinInformation(3, new[] {
                    new Tuple<double, byte[]>(360, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.traffic_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.traffic_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value))
                })
                },
                { typeof(WebCamModel), new MapPinInformation(2, new[] {
                    new Tuple<double, byte[]>(430,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.webcam_L.svg", LargeIconDiameter.Value, LargeIconDiameter.Value)),
                    new Tuple<double, byte[]>(25000,  _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.webcam_M.svg", MediumIconDiameter.Value, MediumIconDiameter.Value)),
                    new Tuple<double, byte[]>(double.MaxValue, _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.webcam_S.svg", SmallIconDiameter.Value, SmallIconDiameter.Value))
                })
                }
            };
        }
    }

   
}
