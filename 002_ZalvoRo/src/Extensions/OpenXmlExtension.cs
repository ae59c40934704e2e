/*
 * Converts strings to enums in two ways: a generic case-insensitive parse, and two mappings from
 * the model's own enum member names to the matching Open XML Wordprocessing values. The mappings
 * compare names exactly, so case matters. Anything that matches no name, null included, falls back
 * to Top or Left.
 */
using System;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Extensions
{
    internal static class OpenXmlExtension
    {
        public static T ToEnum<T>(this string s) where T : struct
        {
            if (s == null) throw new ArgumentNullException(nameof(s));
            // Enum.Parse throws ArgumentException when T is not an enum type or when s names no
            // member. With ignoreCase true, "CENTER" and "center" give the same member.
            return (T)Enum.Parse(typeof(T), s, true);
        }
        public static DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues ToOpenXmlTableVerticalAlignmentValue(this string s)
        {
            if (s == TableVerticalAlignmentValues.Top.ToString()) return DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues.Top;
            if (s == TableVerticalAlignmentValues.Center.ToString()) return DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues.Center;
            if (s == TableVerticalAlignmentValues.Bottom.ToString()) return DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues.Bottom;
            return DocumentFormat.OpenXml.Wordprocessing.TableVerticalAlignmentValues.Top;
        }

        public static DocumentFormat.OpenXml.Wordprocessing.JustificationValues ToOpenXmlJustificationValue(this string s)
        {
            if (s == JustificationValues.Left.ToString()) return DocumentFormat.OpenXml.Wordprocessing.JustificationValues.Left;
            if (s == JustificationValues.Center.ToString()) return DocumentFormat.OpenXml.Wordprocessing.JustificationValues.Center;
            if (s == JustificationValues.Right.ToString()) return DocumentFormat.OpenXml.Wordprocessing.JustificationValues.Right;
            return DocumentFormat.OpenXml.Wordprocessing.JustificationValues.Left;
        }

    }
}
