using System;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Extensions;

internal static class TableMeasure
{
    /// <summary>
    /// 914400 EMU per inch. The divisors below follow from it: 360000 per cm, 36000 per mm, 12700
    /// per pt and 635 per twip.
    /// </summary>
    private const double InchesFromEmu = 914400;
    private const double TwipsPerInch = 1440;
    private const double PointsPerInch = 72;
    private const double CentimetersPerInch = 2.54;
    private const double MillimetersPerInch = 25.4;

    
    
    /// <summary>
    /// Converts a generic value of measurement units to a double.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">The value to be converted.</param>
    /// <param name="measurementUnit">The measurement unit of the value.</param>
    /// <returns>The double value of the measurement.</returns>
    /// <exception cref="ArgumentException">Thrown when the generic argument is not a value of measurement units.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the measurement unit is out of range.</exception>
    public static double ConvertToDouble<T>(this T value, Units measurementUnit)
        where T : struct
    {
        // Reads the input as EMU and returns the given unit: 914400 with inch gives 1.0, and 12700
        // with pt gives 1.0. Only int, uint, long, float or double are accepted for T; other
        // structs throw at runtime.
        if (!IsValueOfMeasurementUnitsAtGeneric<T>())
            throw new ArgumentException($"Generic argument {typeof(T)} should be value of measurement units");

        double convertedValue = Convert.ToDouble(value);
        switch (measurementUnit)
        {
            case Units.cm:
                return convertedValue / 360000;
            case Units.mm:
                return convertedValue / 36000;
            case Units.inch:
                return convertedValue / InchesFromEmu;
            case Units.EMU:
                return convertedValue;
            case Units.Twips:
                return convertedValue / 635;
            case Units.pt:
                return convertedValue / 12700;
            default:
                throw new ArgumentOutOfRangeException("Out of measurement units", measurementUnit,
                    "This unit is unsupported");
        }
    }

    /// <summary>
    /// Converts a generic value of measurement units to a long.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">The value to be converted.</param>
    /// <param name="measurementUnit">The measurement unit of the value.</param>
    /// <returns>The long value of the measurement.</returns>
    /// <exception cref="ArgumentException">Thrown when the generic argument is not a value of measurement units.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the measurement unit is out of range.</exception>
    public static long ConvertToLongFromDouble<T>(this T value, Units measurementUnit)
        where T : struct
    {
        // The reverse direction, from the given unit to EMU, truncated toward zero: 1.5 inch gives
        // 1371600, and 0.5 twip gives 317.
        if (!IsValueOfMeasurementUnitsAtGeneric<T>())
            throw new ArgumentException($"Generic argument {typeof(T)} should be value of measurement units");

        double convertedValue = Convert.ToDouble(value);
        switch (measurementUnit)
        {
            case Units.cm:
                return (long)(convertedValue * 360000);
            case Units.mm:
                return (long)(convertedValue * 36000);
            case Units.inch:
                return (long)(convertedValue * InchesFromEmu);
            case Units.EMU:
                return (long)convertedValue;
            case Units.Twips:
                return (long)(convertedValue * 635);
            case Units.pt:
                return (long)(convertedValue * 12700);
            default:
                throw new ArgumentOutOfRangeException("Out of measurement units", measurementUnit,
                    "This unit is unsupported");
        }
    }

    /// <summary>
    /// Converts a generic value of measurement units to a long.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">The value to be converted.</param>
    /// <param name="measurementUnit">The measurement unit of the value.</param>
    /// <returns>The long value of the measurement.</returns>
    /// <exception cref="ArgumentException">Thrown when the generic argument is not a value of measurement units.</exception>
    public static long ConvertToLong<T>(this T value, Units measurementUnit)
        where T : struct
    {
        // Converts from the given unit to twips, truncated: 2.54 cm gives 1440, 12 pt gives 240,
        // and 914400 EMU gives 1440. An unknown unit is taken as twips and does not throw.
        if (!IsValueOfMeasurementUnitsAtGeneric<T>())
            throw new ArgumentException($"Generic argument {typeof(T)} should be value of measurement units");

        double convertedValue = Convert.ToDouble(value);
        switch (measurementUnit)
        {
            case Units.cm:
                return (long)(convertedValue / CentimetersPerInch * 1440);
            case Units.mm:
                return (long)(convertedValue / 25.4 * 1440);
            case Units.inch:
                return (long)(convertedValue * 1440);
            case Units.EMU:
                return (long)(convertedValue * 1440 / InchesFromEmu);
            case Units.Twips:
                return (long)convertedValue;
            case Units.pt:
                return (long)(convertedValue * 20);
            default:
                return (long)convertedValue;
        }
    }
    
    /// <summary>
    /// Converts a generic value of measurement units to a double.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">The value to be converted.</param>
    /// <param name="measurementUnit">The measurement unit of the value.</param>
    /// <returns>The double value of the measurement.</returns>
    /// <exception cref="ArgumentException">Thrown when the generic argument is not a value of measurement units.</exception>
    public static double ConvertFromLongToAnyUnit<T>(this T value,
        Units measurementUnit)
        where T : struct
    {
        // Reads the input as twips: 1440 gives 1 inch, about 2.54 cm or 914400 EMU.
        if(!IsValueOfMeasurementUnitsAtGeneric<T>())
            throw new ArgumentException($"Generic argument {typeof(T)} should be value of measurement units");
        
        double convertedValue = Convert.ToDouble(value);
        switch (measurementUnit)
        {
            case Units.cm:
                return convertedValue * CentimetersPerInch / TwipsPerInch;
            case Units.mm:
                return convertedValue * MillimetersPerInch / TwipsPerInch;
            case Units.inch:
                return convertedValue / 1440;
            case Units.EMU:
                return convertedValue / 1440 * InchesFromEmu;
            case Units.Twips:
                return convertedValue;
            case Units.pt:
                // 30 twips gives 1.5 points. An unknown unit returns the twips unchanged.
                return convertedValue / 20;
            default: return convertedValue;
        }
    }
    
    /// <summary>
    /// Checks if a value of type T is a value of measurement units.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <returns>True if the value is a value of measurement units, false otherwise.</returns>
    private static bool IsValueOfMeasurementUnitsAtGeneric<T>()
    {
        // Compares the static type exactly, so short, byte and decimal are rejected even though
        // they are structs.
        return typeof(T) == typeof(int) ||
               typeof(T) == typeof(uint) ||
               typeof(T) == typeof(long) ||
               typeof(T) == typeof(float) ||
               typeof(T) == typeof(double);
    }
}
