/*
 * Keeps map pin settings per item Type in a dictionary, looked up through GetForType, along with
 * observable small, medium and large icon diameters held as ints.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IMapPinInformationProvider
    {
        MapPinInformation GetForType(Type type);

        void InitValues();

        ObservableValueWrapper<int> SmallIconDiameter { get; set; }

        ObservableValueWrapper<int> MediumIconDiameter { get; set; }

        ObservableValueWrapper<int> LargeIconDiameter { get; set; }

        IDictionary<Type, MapPinInformation> MapPinInformationDictionary { get; }
    }
}
