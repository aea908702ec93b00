/*
 * Groups street-navigation items per road, and roads per country, for list display.
 * StreetNavGroupedList<T> derives its counts, road code parts and header texts from Items and Road
 * on each read. MessageAmount counts announcements only when T itself implements
 * IAnnouncementHolder.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class StreetNavCountryModel<T>
    {
        public string CountryImage { get; set; }

        public string CountryKey { get; set; }

        public string CountryName { get; set; }

        public ObservableCollection<StreetNavGroupedList<T>> Items { get; set; }
    }

    public class StreetNavGroupedList<T> : IStreetNavGroupedList
    {
        public StreetNavGroupedList()
        {
            this.Items = new ObservableCollection<T>();
        }

        #region Properties

        public ObservableCollection<T> Items { get; set; }

        public int MessageAmount
        {
            get
            {
                return this.GetMessagesCount();
            }
        }

        public RoadModel Road { get; set; }

        public string RoadCodeLetters
        {
            get
            {
                // Concatenates every letter of RoadShortTxt in order, so "A12" gives "A" and "S1a"
                // gives "Sa". A null Road, a null text or a text without letters gives an empty
                // string.
                return this.Road?.RoadShortTxt?.Where(char.IsLetter)?.Any() == true ?
                    new string(this.Road.RoadShortTxt.Where(char.IsLetter).ToArray()) :
                    string.Empty;
            }
        }

        public int RoadCodeNumber
        {
            get
            {
                // Concatenates every digit and parses the result, so "A12" gives 12 and "A1/2"
                // also gives 12. No digits gives 0, and more digits than an int can hold make
                // int.Parse throw.
                return this.Road?.RoadShortTxt?.Where(char.IsDigit)?.Any() == true ?
                    int.Parse(new string(this.Road.RoadShortTxt.Where(char.IsDigit).ToArray())) :
                    0;
            }
        }

        public string RoadTextWithItemCount
        {
            get
            {
                // Unlike the road code properties, this needs Road to be set. The count in
                // brackets equals WarningAmount.
                return $"{this.Road.RoadLongTxt} ({this.Items.Count})";
            }
        }

        public string RoadTextWithoutItemCount
        {
            get
            {
                return this.Road.RoadLongTxt;
            }
        }

        public int WarningAmount
        {
            get
            {
                return this.Items.Count;
            }
        }

        #endregion Properties

        #region Private methods

        private int GetMessagesCount()
        {
            // The check is made on T, not on each item, so a list typed with a T that does not
            // implement IAnnouncementHolder always returns 0.
            if (typeof(IAnnouncementHolder).IsAssignableFrom(typeof(T)))
            {
                return this.Items.Count(x => !string.IsNullOrEmpty(((IAnnouncementHolder)x).AnnouncementText));
            }

            return 0;
        }

        #endregion Private methods
    }
}
