/*
 * Registers named theme colors, each pairing a light and a dark color taken from the merged base
 * palette.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    public partial class ThemeColors : ResourceDictionary
    {
        /// <summary>
        /// Colors must be added before any lookup below reads its keys.
        /// </summary>
        private void InitializeComponent()
        {
            // Colors.xaml is merged as its own class: the indexer below finds the keys of a merged
            // dictionary only when they stand in it, not in a dictionary it loads from a source.
            var colors = new Colors();
            Add(colors);

            Add("ThemeTELRARAOrangeOrange", new ThemeColor
            {
                Light = (Color)this["TELRARAOrange100Prime"],
                Dark = (Color)this["TELRARAOrange100Prime"]
            });

            Add("ThemeTELRARAOrangeOnOrange", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["NeutralBlack"]
            });

            Add("ThemeTELRARAOrangeOrangeAA", new ThemeColor
            {
                Light = (Color)this["TELRARAOrange120"],
                Dark = (Color)this["TELRARAOrange100Prime"]
            });

            Add("ThemeTELRARAOrangeOrangeContainer", new ThemeColor
            {
                Light = (Color)this["TELRARAOrange10"],
                Dark = (Color)this["TELRARAOrange150A"]
            });

            Add("ThemeTELRARAOrangeOnOrangeContainer", new ThemeColor
            {
                Light = (Color)this["TELRARAOrange140"],
                Dark = (Color)this["TELRARAOrange90"]
            });

            Add("ThemeTELRARAGreyGrey", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey100Prime"],
                Dark = (Color)this["TELRARAGrey100Prime"]
            });

            Add("ThemeTELRARAGreyOnGrey", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["TELRARAGrey05"],

            });

            Add("ThemeTELRARAGreyGreyAA", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey100Prime"],
                Dark = (Color)this["TELRARAGrey50"]

            });

            Add("ThemeTELRARAGreyGreyContainer", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey10"],
                Dark = (Color)this["TELRARAGrey135A"]

            });

            Add("ThemeTELRARAGreyOnGreyContainer", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey135A"],
                Dark = (Color)this["TELRARAGrey10"]

            });

            Add("BackgroundsHeader", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey100Prime"],
                Dark = (Color)this["TELRARAGrey140"]

            });

            Add("BackgroundsBG", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey05"],
                Dark = (Color)this["NeutralBlack"]

            });

            Add("BackgroundsBGVariant", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["TELRARAGrey160A"]

            });

            Add("SurfacesSurface", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["TELRARAGrey150A"]

            });

            Add("SurfacesSurfaceVariant", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey05"],
                Dark = (Color)this["NeutralBlack"]

            });

            Add("SurfacesSurfaceVariant2", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey10"],
                Dark = (Color)this["TELRARAGrey140"]

            });

            Add("SurfacesTabBar", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["NeutralBlack"]

            });

            Add("SurfacesOnSurfacesLowContrast", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey105"],
                Dark = (Color)this["TELRARAGrey20"]

            });

            Add("SurfacesOnSurfacesMediumContrast", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey130"],
                Dark = (Color)this["TELRARAGrey10"]

            });

            Add("SurfacesOnSurfacesHighContrast", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey160A"],
                Dark = (Color)this["TELRARAGrey05"]

            });

            Add("SurfacesOnSurfacesLightShadeAA", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey80"],
                Dark = (Color)this["TELRARAGrey40"]

            });

            Add("SurfacesOnSurfacesInverted", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["TELRARAGrey150A"]

            });

            Add("SurfacesOnSurfacesSuccess", new ThemeColor
            {
                Light = (Color)this["CommGreen"],
                Dark = (Color)this["CommLightGreen"]

            });

            Add("SurfacesOnSurfacesError", new ThemeColor
            {
                Light = (Color)this["TELRARASecondaryBrightShadesRed"],
                Dark = (Color)this["AdditionalRedFire"]

            });

            Add("DividerLessSuttle", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey40"],
                Dark = (Color)this["TELRARAGrey90"]

            });

            Add("DividerSuttle", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey10"],
                Dark = (Color)this["TELRARAGrey110"]

            });

            Add("BackdropBlack40", new ThemeColor
            {
                Light = (Color)this["TransparentBlack40"],
                Dark = (Color)this["TransparentBlack40"]

            });

            Add("BackdropBlack60", new ThemeColor
            {
                Light = (Color)this["TransparentBlack60"],
                Dark = (Color)this["TransparentBlack60"]

            });

            Add("DisabledBase", new ThemeColor
            {
                Light = (Color)this["TELRARAGrey20"],
                Dark = (Color)this["TELRARAGrey150A"]

            });

            Add("DisabledOnDisabled", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["TELRARAGrey70"]

            });

            Add("GenericItemColorsSelectSelectionColor", new ThemeColor
            {
                Light = (Color)this["TELRARAOrange100Prime"],
                Dark = (Color)this["TELRARAOrange100Prime"]

            });

            Add("GenericItemColorsTrafficSignBlue", new ThemeColor
            {
                Light = (Color)this["AdditionalBlue"],
                Dark = (Color)this["TELRARASecondaryBrightShadesBlue"]

            });

            Add("GenericItemColorsTrafficSignOnBlue", new ThemeColor
            {
                Light = (Color)this["NeutralWhite"],
                Dark = (Color)this["NeutralWhite"]

            });

            Add("GenericItemColorsTrafficSignRed", new ThemeColor
            {
                Light = (Color)this["TELRARASecondaryBrightShadesRed"],
                Dark = (Color)this["TELRARASecondaryBrightShadesRed"]

            });
        }
    }
}
