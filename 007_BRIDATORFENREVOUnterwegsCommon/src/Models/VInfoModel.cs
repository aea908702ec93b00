/*
 * Holds an info notice with a headline, text and an optional link; VInfoUiModel adds display
 * strings on top.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class VInfoModel
    {
        #region Properties

        public string Headline { get; set; }

        public int Priority { get; set; }

        public string Publisher { get; set; }

        public string Text { get; set; }

        public string Url { get; set; }

        public string Validrange { get; set; }

        #endregion Properties
    }

    public class VInfoUiModel : VInfoModel
    {
        #region Final

        /// <summary>
        /// Joins the valid range and the text with two HTML line breaks. A null part adds nothing.
        /// </summary>
        public string CompleteText => this.Validrange + "<br><br>" + this.Text;

        /// <summary>
        /// Shows the translated link label only when Url has non-blank content.
        /// </summary>
        public string LinkText => string.IsNullOrWhiteSpace(this.Url) ? string.Empty : TranslationHelper.GetResource(TranslationKeys.MoreInformation);

        #endregion Final
    }
}
