using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Adjustment, neat conversion, general purpose methods
/// </summary>
public static class Utils
{
    /// <summary>
    /// Vertical and horizontal screen ratio
    /// </summary>
    static float screenRatio_;

    /// <summary>
    /// Sound played on button presses
    /// </summary>
    static AudioClip buttonSound_;

    /// <summary>
    /// assumed screen sizes art is supposed to be made for
    /// </summary>
    public static readonly Vector2 defaultScreenSize = new Vector2(480, 852);

    /// <summary>
    /// Loaded on first use. If the clip is missing, each access tries again and returns null.
    /// </summary>
    public static AudioClip buttonSound
    {
        get
        {
            if (buttonSound_ == null)
            {
                buttonSound_ = Resources.Load<AudioClip>("sound/button");
            }
            return buttonSound_;
        }
    }

    /// <summary>
    /// The screen ratio.
    /// </summary>
    public static float screenRatio
    {
        get
        {
            // Cached after the first call, so later changes in screen size are not seen. A
            // 1920-high screen gives 852/1920 ≈ 0.444.
            if (screenRatio_ == 0)
            {
                screenRatio_ = defaultScreenSize.y / Screen.height;
            }
            return screenRatio_;
        }
    }

    /// <summary>
    /// gets the screen aspect ratio
    /// </summary>
    public static float screenAspect(Vector2 aspect)
    {
        // Height over width. The default (480, 852) gives 1.775.
        return aspect.y / aspect.x;
    }

    public static Vector3 GetAdjustedVector(Vector3 vector)
    {
        // Logs on every call.
        Debug.Log(vector + " " + screenRatio + " " + vector * screenRatio);
        return vector * screenRatio;
    }

    /// <summary>
    /// Avoid using with numbers < 10
    /// </summary>
    public static string GetNumberRepresentation(double number)
    {
        string[] signs = { "K", "M", "B" };

        int index = 0;
        // Index counts thousands. Each full three steps past B adds another "B" suffix.
        while (number >= TenPower((index + 1) * 3))
        {
            index++;
        }

        string firstPart = string.Empty;
        if (index == 0)
        {
            string str = number.ToString();
            if (number >= 10)
            {
                firstPart = str;
            }
            else
            {
                // Values under 10 are rounded to whole numbers (7.6 gives "8"). Values from 10 to
                // 999 keep their decimals and are cut to 4 characters.
                firstPart = (Math.Round(number)).ToString();
            }
        }
        else
        {
            firstPart = (number / TenPower(index * 3)).ToString();
        }

        string sign = string.Empty;
        while (index >= 3)
        {
            sign = "B" + sign;
            index -= 3;
        }

        if (index > 0)
        {
            sign = signs[index - 1] + sign;
        }

        if (firstPart.Length > 4)
        {
            firstPart = firstPart.Substring(0, 4);
        }
        // Zeros are trimmed only when there is a decimal point, so "900" keeps its zeros.
        if (firstPart.Contains("."))
        {
            firstPart = firstPart.TrimEnd(new char[] { '0' });
        }

        return firstPart.TrimEnd(new char[] { '.' }) + sign;
    }

    public static float TenPower(int power)
    {
        return Mathf.Pow(10f, power);
    }

    /// <summary>
    /// Gets the current time in seconds
    /// by stupid conversion from ticks 
    /// </summary>
    public static long GetCurrentTime()
    {
        // Ticks are 100 ns each, so this counts whole seconds of local time from year 1, not from
        // the Unix epoch.
        return DateTime.Now.Ticks / (int)Mathf.Pow(10, 7);
    }

    //Добавил, но ни разу ничем кроме чтения из PlayerPrefs не пользовался.
    /// <summary>
    /// Converts the string to long number.
    /// </summary>
    public static long ConvertStringToLong(string input)
    {
        // Null gives 0. Non-numeric text throws a FormatException.
        return Convert.ToInt64(input);
    }

    /// <summary>
    /// Converts the string to double number.
    /// </summary>	
    public static double ConvertStringToDouble(string input)
    {
        // Parsed with the current culture, so the decimal separator depends on the device.
        return Convert.ToDouble(input);
    }

    //Row is a group of words
    //Word is space-separated text
    /// <summary>
    /// Formats the string by shifting rows onto next lines if too long.
    /// Can be used to combine/split small strings
    /// </summary>
    public static string FormatString(string original, int maxCharacters)
    {
        if (original != null)
        {
            // Repeated spaces produce empty words, and each one still adds a space.
            string[] words = original.Split(new char[] { ' ' });
            string result = words[0];
            int chars = result.Length;
            for (int i = 1; i < words.Length; i++)
            {
                if (chars > maxCharacters)
                {
                    result += "\n" + words[i];
                    chars = words[i].Length;
                }
                else
                {
                    result += " " + words[i];
                    chars += words[i].Length + 1;
                }
            }

            return result;
        }
        return string.Empty;
    }


    /// <summary>
    /// Converts six-char hex string to color.
    /// </summary>
    /// <returns>The to color.</returns>
    /// <param name="hex">Hex.</param>
    public static Color HexToColor(string hex)
    {
        // Expects six lowercase hex digits with no '#'. Uppercase or other characters read as 0,
        // and shorter input throws. "ff8000" gives (1, 0.502, 0) with alpha 1.
        float r = (HexToInt(hex[0]) * 16 + HexToInt(hex[1])) / 255f;
        float g = (HexToInt(hex[2]) * 16 + HexToInt(hex[3])) / 255f;
        float b = (HexToInt(hex[4]) * 16 + HexToInt(hex[5])) / 255f;

        return new Color(r, g, b);
    }

    //Sorry for double encapsulation
    private static int HexToInt(char hex)
    {
        switch (hex)
        {
            case '0': return 0;
            case '1': return 1;
            case '2': return 2;
            case '3': return 3;
            case '4': return 4;
            case '5': return 5;
            case '6': return 6;
            case '7': return 7;
            case '8': return 8;
            case '9': return 9;
            case 'a': return 10;
            case 'b': return 11;
            case 'c': return 12;
            case 'd': return 13;
            case 'e': return 14;
            case 'f': return 15;
            default: return 0;
        }
    }

    /// <summary>
    /// Converts the list<long> into single comma-separated string, which then could be written and read from save file
    /// since passing the whole list is a pain in the ass
    /// </summary>
    /// <returns>The to string.</returns>
    /// <param name="list">List.</param>
    public static string ListToString(List<long> list)
    {
        string returner = string.Empty;

        foreach (long i in list)
        {
            // Every value gets a trailing comma: [1, 2] gives "1,2,", and an empty list gives "".
            returner += i.ToString() + ",";
        }

        return returner;
    }

    /// <summary>
    /// Converts the comma-separated string into list<long>
    /// since simple writing/reading of list from file is a pain in my ass as well
    /// </summary>
    /// <returns>The to list.</returns>
    /// <param name="liststring">Liststring.</param>
    public static List<long> StringToList(string liststring)
    {
        string[] sr = liststring.Split(new[] { ',' });
        List<long> returner = new List<long>();
        foreach (string x in sr)
        {
            // Empty pieces are skipped, so the trailing comma from ListToString reads back
            // cleanly. Non-numeric pieces throw.
            if (x.Length > 0)
            {
                returner.Add(long.Parse(x));
            }
        }

        return returner;
    }

    /// <summary>
    /// Back-style ease over a fixed 0.1 s: b at t=0 and b+c at t=0.1, dipping below b at first.
    /// </summary>
    public static float EaseIn(float t, float b, float c)
    {
        float d = .1f;
        double s = 1.70158;
        t /= d;
        return (float)(c * (t) * t * ((s + 1) * t - s) + b);
    }

    /// <summary>
    /// Mirror of EaseIn: b at t=0 and b+c at t=0.1, overshooting past b+c before settling.
    /// </summary>
    public static float EaseOut(float t, float b, float c)
    {
        float d = .1f;
        double s = 1.70158;
        t = (t / d - 1);
        return (float)(c * ((t) * t * ((s + 1) * t + s) + 1) + b);
    }

    public static class Consts
    {
        //50-100
        public static readonly float MoneyMoveDistance = 100f;
    }
}
