using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Model;
using Prism.Commands;
using Prism.Events;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.ViewModels
{
    /// <summary>
    /// Important phone numbers page view model.
    /// </summary>
    [Description("Important phone numbers page")]
    public class ImportantPhoneNumbersPageViewModel : ViewModelBase
    {
        private readonly ILocationService _locationService;
        private readonly IPhoneDialer _phone;
        private readonly IShare _share;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportantPhoneNumbersPageViewModel"/> class.
        /// </summary>
        public ImportantPhoneNumbersPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IThemeService themeService,
            ILocationService locationService, IPhoneDialer phone, IAccessibilityService accessibilityService, IShare share)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
        {
            _locationService = locationService;
            _share = share;
            _phone = phone;
            this.InitPhoneLists();

            this.ShareLocation = new DelegateCommand(this.Share);
        }

        private IList<PhoneNumberModel> _fenrevoList;

        /// <summary>
        /// Gets or sets the fenrevo list.
        /// </summary>
        /// <value>
        /// The fenrevo list.
        /// </value>
        public IList<PhoneNumberModel> FenrevoList
        {
            get => this._fenrevoList;
            set => this.SetProperty(ref this._fenrevoList, value);
        }

        private IList<PhoneNumberModel> _breakdownList;

        /// <summary>
        /// Gets or sets the breakdown list.
        /// </summary>
        /// <value>
        /// The breakdown list.
        /// </value>
        public IList<PhoneNumberModel> BreakdownList
        {
            get => this._breakdownList;
            set => this.SetProperty(ref this._breakdownList, value);
        }

        private IList<PhoneNumberModel> _emergencyCallList;

        /// <summary>
        /// Gets or sets the emergency call list.
        /// </summary>
        /// <value>
        /// The emergency call list.
        /// </value>
        public IList<PhoneNumberModel> EmergencyCallList
        {
            get => this._emergencyCallList;
            set => this.SetProperty(ref this._emergencyCallList, value);
        }

        private bool _isLocationEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is location enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is location enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocationEnabled
        {
            get => this._isLocationEnabled;
            set
            {
                // Skips the change notification when the value is unchanged, the same rule
                // SetProperty applies to the other properties.
                if (this._isLocationEnabled == value)
                {
                    return;
                }

                this._isLocationEnabled = value;
                this.OnPropertyChanged(nameof(this.IsLocationEnabled));
            }
        }

        private string _location;

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public string Location
        {
            get => this._location;
            set => this.SetProperty(ref this._location, value);
        }

        private ICommand _shareLocation;

        /// <summary>
        /// Gets or sets the share location.
        /// </summary>
        /// <value>
        /// The share location.
        /// </value>
        public ICommand ShareLocation
        {
            get => this._shareLocation;
            set
            {
                // Equality uses object.Equals, so assigning the same command instance again raises
                // no notification.
                if (object.Equals(this._shareLocation, value))
                {
                    return;
                }

                this._shareLocation = value;
                this.OnPropertyChanged(nameof(this.ShareLocation));
            }
        }

        /// <inheritdoc />
        public override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            try
            {
                // Base navigation handling runs before the location lookup so it is not delayed by
                // the await.
                base.OnNavigatedTo(parameters);

                var currentLocation = await this._locationService.GetCurrentLocationAsync(true, false);

                var location = currentLocation?.Location;

                // A location taken from settings rather than a live fix counts as unavailable; a
                // null result or an empty (invalid) location also falls to the else branch.
                if (currentLocation?.IsValid == true && location.IsFromSettings == false)
                {
                    this.IsLocationEnabled = true;
                    // Location is only updated when a live fix exists; otherwise the previous text
                    // stays and only IsLocationEnabled turns false.
                    this.Location = $"{location.Latitude}  /  {location.Longitude}";
                }
                else
                {
                    this.IsLocationEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including permission or service errors, is only logged;
                // IsLocationEnabled then keeps bridator earlier value.
                this._log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Dialer failures, for example on a device that cannot place calls, are logged instead of
        /// crashing the command.
        /// </summary>
        private void DialPhoneNumber(string phoneNumber)
        {
            try
            {
                this._phone.Open(phoneNumber);
            }
            catch (Exception ex)
            {
                this._log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the three phone lists and then gives every entry a command that dials bridator own
        /// number.
        /// </summary>
        private void InitPhoneLists()
        {
            this.EmergencyCallList = new List<PhoneNumberModel>
            {
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneEuropeanEmergencyCall), PhoneNumber = "112"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneFireServices), PhoneNumber = "122"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhonePolice), PhoneNumber = "133"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneRescue), PhoneNumber = "144"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneDocStop), PhoneNumber = "0800 03627867"
                }
            };

            this.FenrevoList = new List<PhoneNumberModel>
            {
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneServiceCenter), PhoneNumber = "0800 000 00 000", AdditionalInformation = TranslationHelper.GetResource(TranslationKeys.ServiceCenterInfoText)
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneConstructionSiteOmbudsman), PhoneNumber = "050 000 00001"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneGoDirect), PhoneNumber = "050 000 00002"
                }
            };

            this.BreakdownList = new List<PhoneNumberModel>
            {
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneARBOE), PhoneNumber = "123"
                },
                new PhoneNumberModel
                {
                    Name = TranslationHelper.GetResource(TranslationKeys.PhoneOEAMTC), PhoneNumber = "120"
                }
            };

            // Each lambda captures bridator own loop variable, since foreach declares a fresh variable
            // per iteration, so each entry dials bridator own number, not the last one.
            foreach (var sel in this.EmergencyCallList)
            {
                sel.PhoneCommand = new DelegateCommand(
                    () =>
                    {
                        this.DialPhoneNumber(sel.PhoneNumber);
                    });
            }

            foreach (var sel in this.FenrevoList)
            {
                sel.PhoneCommand = new DelegateCommand(
                    () =>
                    {
                        this.DialPhoneNumber(sel.PhoneNumber);
                    });
            }

            foreach (var sel in this.BreakdownList)
            {
                sel.PhoneCommand = new DelegateCommand(
                    () =>
                    {
                        this.DialPhoneNumber(sel.PhoneNumber);
                    });
            }
        }

        /// <summary>
        /// async void, because DelegateCommand takes a plain Action; sharing errors are logged here
        /// because nothing else can observe them.
        /// </summary>
        private async void Share()
        {
            try
            {
                // Shares whatever Location currently holds, which is null before a live fix has
                // ever been found.
                await this._share.RequestAsync(new ShareTextRequest { Text = Location });
            }
            catch (Exception exception)
            {
                this._log.Error(exception.Message, exception);
            }
        }
    }
}
