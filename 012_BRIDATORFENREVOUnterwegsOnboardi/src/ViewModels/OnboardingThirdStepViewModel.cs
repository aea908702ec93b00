/*
 * Supplies the fixed slides for the login step of onboarding. The constructor fills
 * UserAccountSlides with two UserAccountSlide items named Webshop and WebcamFavorite, the same
 * names as the UserAccountTemplatesNames members.
 */
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Models;
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.ViewModels
{
    internal class OnboardingThirdStepViewModel : RegionModelBase
    {
        private IEnumerable<UserAccountSlide> _userAccountSlides;

        public OnboardingThirdStepViewModel(
            ILoggerProxy log,
            IMatomoAnalyticsDecorator matomoAnalytics,
            INavigationServiceProxy navigationService,
            IEventAggregator eventAggregator)
            : base(log, navigationService, matomoAnalytics, eventAggregator)
        {
            // Each instance gets a fresh list, and the items set only Name.
            UserAccountSlides = new List<UserAccountSlide>
            {
                new UserAccountSlide
                {
                    Name = "Webshop",
                },
                new UserAccountSlide
                {
                    Name = "WebcamFavorite",
                },
            };
        }

        public IEnumerable<UserAccountSlide> UserAccountSlides
        {
            get => _userAccountSlides;
            set
            {
                // Sequences are compared by reference, so a new list with identical slides still
                // counts as a change and raises the notification.
                if (Equals(UserAccountSlides, value))
                {
                    return;
                }

                _userAccountSlides = value;
                OnPropertyChanged(nameof(UserAccountSlides));
            }
        }
    }
}
