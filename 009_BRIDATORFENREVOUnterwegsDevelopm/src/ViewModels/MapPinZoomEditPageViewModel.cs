/*
 * Gives a map pin editing page the pin information dictionary and three icon diameter values
 * (small, medium, large), all taken from the injected map pin information provider. The Save
 * command reinitialises the provider and then takes its dictionary again. These plain
 * auto-properties raise no change notifications of their own.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Services;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
    public class MapPinZoomEditPageViewModel : ViewModelBase
    {
        public MapPinZoomEditPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IThemeService themeService, IAccessibilityService accessibilityService, ISettings settings, IMapPinInformationProvider mapPinInformationProvider, IBrowserProxy browserProxy, IPageDialogService pageDialogService)
              : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            MapPinInformationDictionary = mapPinInformationProvider.MapPinInformationDictionary;
            // The diameters come from the provider as ObservableValueWrapper<int> values the page
            // can bind to; they are read once, here in the constructor.
            SmallIconSize = mapPinInformationProvider.SmallIconDiameter;
            MediumIconSize = mapPinInformationProvider.MediumIconDiameter;
            LargeIconSize = mapPinInformationProvider.LargeIconDiameter;

            Save = new DelegateCommand(()=> {
                // InitValues runs first, so the dictionary read two lines below is the one the
                // provider exposes after reinitialisation.
                mapPinInformationProvider.InitValues();
                // The property is set to null and then set again. Because it's an auto-property,
                // neither assignment raises PropertyChanged from this class.
                MapPinInformationDictionary = null;
                MapPinInformationDictionary = mapPinInformationProvider.MapPinInformationDictionary;
            });
        }

        public IDictionary<Type, MapPinInformation> MapPinInformationDictionary
        {
            get;
            set;
        }

        public ObservableValueWrapper<int> SmallIconSize
        {
            get;
            set;
        }

        public ObservableValueWrapper<int> MediumIconSize
        {
            get;
            set;
        }

        public ObservableValueWrapper<int> LargeIconSize
        {
            get;
            set;
        }

        public DelegateCommand Save
        {
            get;
            set;
        }
     }
}
