/*
 * Formats floats for display and drops the fractional part when it is smaller than the shown
 * precision.
 */
using UnityEngine;

public class FloatToString
{
    public static string GetN0(float value)
    {
        string str = string.Empty;
        // Whole numbers use plain ToString, so they get no group separators, while the N formats
        // add them.
        if (value == (int)value)
        {
            str = value.ToString();
        }
        else
        {
            str = value.ToString("N0");
        }
        return str;
    }
    /// <summary>
    /// In GetN1, 3.05 has a fraction of 0.05, which is below 0.1, so it prints as "3"; 3.4 prints
    /// as "3.4".
    /// </summary>
    public static string GetN1(float value)
    {
        string str = string.Empty;
        if (value == (int)value)
        {
            str = value.ToString();
        }
        else if (value - (int)value < 0.1f)
        {
            str = value.ToString("N0");
        }
        else
        {
            str = value.ToString("N1");
        }
        return str;
    }
    public static string GetN2(float value)
    {
        string str = string.Empty;
        if (value == (int)value)
        {
            str = value.ToString();
        }
        else if (value - (int)value < 0.01f)
        {
            str = value.ToString("N0");
        }
        else
        {
            str = value.ToString("N2");
        }
        return str;
    }
}
