/*
 * Static helpers that turn layout percentages into device units and format values for display.
 * Most sizing methods multiply by Settings.ScreenWidth or ScreenHeight and divide by 100, so they
 * depend on those fields being set; while a field holds 0, every result based on it is 0. The
 * other methods build Roman numerals, countdown text for future UTC times and K/M abbreviations.
 * They also map SignalR and virtual match event enums onto the API enum and convert coins to
 * diamonds. The markup extensions call into it from XAML.
 */
using System;
using System.Globalization;
using System.Threading;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using MatchEventType = Talvoto.BeatMyTeam.XF.SignalR.Models.MatchEventTypes;

namespace Talvoto.BeatMyTeam.XF.Helpers
{
    public static class Converter
    {
        /// <summary>
        /// Builds the numeral greedily: each call strips the largest matching value, subtractive
        /// pairs included, and recurses on the rest. For example, 1994 gives M, then 994 gives CM,
        /// then 94 gives XC, then 4 gives IV, so the result is MCMXCIV. Zero ends the recursion
        /// with an empty string, and values outside 0 to 3999 return null.
        /// </summary>
        public static string ToRoman(int val)
        {
            if (val < 0 || val > 3999) { return null; }
            if (val >= 1000) { return "M" + ToRoman(val - 1000); }
            if (val >= 900) { return "CM" + ToRoman(val - 900); }
            if (val >= 500) { return "D" + ToRoman(val - 500); }
            if (val >= 400) { return "CD" + ToRoman(val - 400); }
            if (val >= 100) { return "C" + ToRoman(val - 100); }
            if (val >= 90) { return "XC" + ToRoman(val - 90); }
            if (val >= 50) { return "L" + ToRoman(val - 50); }
            if (val >= 40) { return "XL" + ToRoman(val - 40); }
            if (val >= 10) { return "X" + ToRoman(val - 10); }
            if (val >= 9) { return "IX" + ToRoman(val - 9); }
            if (val >= 5) { return "V" + ToRoman(val - 5); }
            if (val >= 4) { return "IV" + ToRoman(val - 4); }
            if (val >= 1) { return "I" + ToRoman(val - 1); }

            return string.Empty;
        }

        /// <summary>
        /// Maps each named size to a fixed number of units that does not scale with the screen;
        /// XXXXXXSmall and XXXXXSmall both give 2. Any value not listed falls through to 2 percent
        /// of the screen width, so with ScreenWidth 400 it returns 8.
        /// </summary>
        public static double FontSize(FontSizeType parameter)
        {
            switch (parameter)
            {
                case FontSizeType.XXXXXXSmall:
                    return 2;
                case FontSizeType.XXXXXSmall:
                    return 2;
                case FontSizeType.XXXXSmall:
                    return 4;
                case FontSizeType.XXXSmall:
                    return 6;
                case FontSizeType.XXSmall:
                    return 7;
                case FontSizeType.XSmall:
                    return 9;
                case FontSizeType.Small:
                    return 11;
                case FontSizeType.Medium:
                    return 13;
                case FontSizeType.Large:
                    return 15;
                case FontSizeType.XLarge:
                    return 17;
                case FontSizeType.XXLarge:
                    return 19;
                case FontSizeType.XXXLarge:
                    return 21;
                case FontSizeType.XXXXLarge:
                    return 23;
                case FontSizeType.XXXXXLarge:
                    return 26;
                case FontSizeType.XXXXXXLarge:
                    return 28;
                case FontSizeType.XXXXXXXLarge:
                    return 30;
            }
            return ToScreenWidth(2);
        }

        /// <summary>
        /// Shrinks the size for some cultures by comparing the thread culture's full name exactly,
        /// so only the names fr, FR, es and ES match. A size of 20 becomes 17 for fr and 15 for es.
        /// A name with a region part, such as fr-FR, takes the default branch and keeps the size
        /// unchanged.
        /// </summary>
        public static double CodedFontSize(double fontSize,string text)
        {
            switch (Thread.CurrentThread.CurrentCulture.Name)
            {
                case "fr":
                case "FR":
                    return (fontSize * 0.85);
            
                case "es":
                case "ES":
                    return (fontSize * 0.75);

                default:
                    return fontSize;

            }
        }
        
        /// <summary>
        /// Uses the same formula as ToScreenWidth, a percentage of Settings.ScreenWidth: 4 with a
        /// width of 375 gives 15.
        /// </summary>
        public static double ToFontSize(double val)
        {
            var result = Settings.ScreenWidth * val / 100;
            return result;
        }

        /// <summary>
        /// Returns a percentage of Settings.ScreenHeight: 10 with a height of 800 gives 80.
        /// </summary>
        public static double ToScreenHeight(double val)
        {
            var result = Settings.ScreenHeight * val / 100;
            return result;
        }

        /// <summary>
        /// Every side, top and bottom included, is a percentage of the screen width, not the
        /// height, so equal percentages give equal margins on both axes. With ScreenWidth 400, (5,
        /// 2, 5, 2) yields 20, 8, 20, 8. Any exception returns a zero Thickness.
        /// </summary>
        public static Thickness Thickness(double left, double top, double right, double bottom)
        {
            try
            {
                var newLeft = Convert.ToDouble(Settings.ScreenWidth) * left / 100;
                var newTop = Convert.ToDouble(Settings.ScreenWidth) * top / 100;
                var newRight = Convert.ToDouble(Settings.ScreenWidth) * right / 100;
                var newBottom = Convert.ToDouble(Settings.ScreenWidth) * bottom / 100;
                var thickness = new Thickness(newLeft, newTop, newRight, newBottom);
                return thickness;
            }
            catch
            {
                return new Thickness(0, 0, 0, 0);            
            }
        }

        /// <summary>
        /// The horizontal percentage goes to left and right and the vertical one to top and bottom,
        /// both measured against the screen width. With a width of 400, (5, 2) gives 20, 8, 20, 8.
        /// </summary>
        public static Thickness Thickness(double horizontal, double vertical)
        {
            try
            {
                var newLeft = Convert.ToDouble(Settings.ScreenWidth) * horizontal / 100;
                var newTop = Convert.ToDouble(Settings.ScreenWidth) * vertical / 100;
                var newRight = Convert.ToDouble(Settings.ScreenWidth) * horizontal / 100;
                var newBottom = Convert.ToDouble(Settings.ScreenWidth) * vertical / 100;
                var thickness = new Thickness(newLeft, newTop, newRight, newBottom);

                return thickness;
            }
            catch
            {
                return new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Applies one percentage to all four sides and, unlike the overloads above, has no
        /// try/catch around it.
        /// </summary>
        public static Thickness Thickness(double val)
        {
            var newLeft = Convert.ToDouble(Settings.ScreenWidth) * val / 100;
            var newTop = Convert.ToDouble(Settings.ScreenWidth) * val / 100;
            var newRight = Convert.ToDouble(Settings.ScreenWidth) * val / 100;
            var newBottom = Convert.ToDouble(Settings.ScreenWidth) * val / 100;
            var thickness = new Thickness(newLeft, newTop, newRight, newBottom);

            return thickness;
        }

        /// <summary>
        /// Written as an extension so a call can read 5.0.ToScreenWidth(); 5 with a width of 360
        /// gives 18.
        /// </summary>
        public static double ToScreenWidth(this double val)
        {
            var result = Settings.ScreenWidth * val / 100;
            return result;
        }

        /// <summary>
        /// Compares against DateTime.UtcNow, so val must be in UTC, and a time already past returns
        /// null. The largest nonzero unit picks the format: 1 day 3 h 20 min gives "1d 3h 20min",
        /// while 45 s gives "45sec". Seconds are dropped once hours or days are shown.
        /// </summary>
        public static string ToTimeRemaining(DateTime val)
        {
            DateTime currentTime = DateTime.UtcNow;
            if (val < currentTime) { return null; }
            TimeSpan diff = val - currentTime;
            if (diff.Days > 0) { return $"{diff.Days}d {diff.Hours}h {diff.Minutes}min"; }
            if (diff.Hours > 0) { return $"{diff.Hours}h {diff.Minutes}min"; }
            if (diff.Minutes > 0) { return $"{diff.Minutes}min {diff.Seconds}sec"; }
            return $"{diff.Seconds}sec";
        }

        /// <summary>
        /// Values below 1000, negatives included, print with the current culture. From 1000 up, the
        /// value is divided and rounded to one decimal and formatted with the en culture, so the
        /// separator is a dot. For example, 1500 gives 1.5K and 2345678 gives 2.3M.
        /// </summary>
        public static string ToFormattedString(this double val)
        {
            if (val < 0)
                return val.ToString();
            if (val < 1000)
                return val.ToString();
            if (val >= 1000 && val < 1000000)
                return (Math.Round(val / 1000, 1)).ToString(new CultureInfo("en")) + "K";			
            return (Math.Round(val / 1000000,1)).ToString(new CultureInfo("en")) + "M";
        }

        /// <summary>
        /// Returns only the abbreviated month name in the fixed en culture from Settings; a date in
        /// March gives Mar.
        /// </summary>
        public static string ToDateFormatedString(DateTime dateTime)
        {
            return dateTime.ToString("MMM", Settings.DateTimeCulture);
        }

        /// <summary>
        /// Maps the SignalR event enum onto the API enum member by member; any value not listed
        /// becomes Goal.
        /// </summary>
        public static Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType ToLocalMatchEventType(this MatchEventType matchEventTypes)
        {
            switch (matchEventTypes)
            {
                case MatchEventType.Goal:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.Goal;
                case MatchEventType.RedCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.RedCard;
                case MatchEventType.SecondYellowCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SecondYellowCard;
                case MatchEventType.SubstituteIn:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SubstituteIn;
                case MatchEventType.SubstituteOut:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SubstituteOut;
                case MatchEventType.YellowCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.YellowCard;
                default:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.Goal;
            }
        }


        /// <summary>
        /// Applies the same mapping to virtual match events; unlisted values also fall back to
        /// Goal.
        /// </summary>
        public static Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType ToLocalMatchEventType(this VirtualMatchEventTypes matchEventTypes)
        {
            switch (matchEventTypes)
            {
                case VirtualMatchEventTypes.Goal:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.Goal;
                case VirtualMatchEventTypes.RedCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.RedCard;
                case VirtualMatchEventTypes.SecondYellowCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SecondYellowCard;
                case VirtualMatchEventTypes.SubstituteIn:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SubstituteIn;
                case VirtualMatchEventTypes.SubstituteOut:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.SubstituteOut;
                case VirtualMatchEventTypes.YellowCard:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.YellowCard;
                default:
                    return Talvoto.BeatMyTeam.API.DTOs.Enums.MatchEventType.Goal;
            }
        }

        /// <summary>
        /// Follows a sublinear curve and truncates toward zero. For example, 1000 coins gives 0.6 ×
        /// 1000^0.7603 ≈ 114.6, so 114 diamonds, and 0 coins gives 0.
        /// </summary>
        public static int ConvertCoinsToDiamonds(int coinAmount)
        {
            double result = 0.0 + (0.6 * Math.Pow(coinAmount, 0.7603));
            return (int)result;
        }
    }
}
