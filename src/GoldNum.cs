/*
 * Stores a large gold amount as a float mantissa plus a unit index, where each unit step is a
 * factor of 1000, and prints it with the name of the GoldUnit member for that index. The string
 * constructor is the normalizer: it parses a plain number or a number with a unit suffix, then
 * moves the mantissa into 1 to under 1000 where the unit range allows. The arithmetic operators
 * build their result by joining a float with a unit name and passing that string back through this
 * constructor. The comparison operators subtract and check the sign of the printed text.
 */
using UnityEngine;

public class GoldNum
{

    /// <summary>
    /// Power-of-1000 exponent; 0 is a plain number and 179 is the highest unit the constructor will
    /// carry into.
    /// </summary>
    internal int goldUnit;
    internal float goldValue;

    /// <summary>
    /// Scratch text shared by all text getters and GetString; each read overwrites it, so a value
    /// stored through a setter lasts only until the next read.
    /// </summary>
    private string numText;

    /// <summary>
    /// Keeps the value as given at unit 0 with no normalizing, so 1500 stays 1500 rather than 1.5
    /// at unit 1.
    /// </summary>
    public GoldNum(float num)
    {
        goldUnit = 0;
        goldValue = num;
    }

    /// <summary>
    /// Accepts a plain number such as 1500 or a number followed by a one- or two-character unit
    /// name; a suffix that is not a GoldUnit member makes Enum.Parse throw.
    /// </summary>
    public GoldNum(string value)
    {
        value = value.Trim();
        bool isNormalDigit = IsNormalDigit(value);
        if (isNormalDigit)
        {
            goldUnit = 0;
            goldValue = float.Parse(value);
        }
        else
        {
            string unitString = GetUnitString(value);
            goldUnit = GetUnitIndex(unitString);
            // LastIndexOf cuts the suffix off the end, leaving only the numeric part for
            // float.Parse.
            int index = value.LastIndexOf(unitString);

            value = value.Substring(0, index);
            goldValue = float.Parse(value);
        }

        // Carry up: 1500 at unit 0 becomes 1.5 at unit 1; at unit 179 the mantissa is left at 1000
        // or more.
        while (goldValue >= 1000 && goldUnit < 179)
        {
            goldUnit++;
            goldValue /= 1000f;
        }

        // Borrow down: 0.5 at unit 2 becomes 500 at unit 1; zero fails the > 0 test and stays
        // where it is.
        while (goldValue > 0 && goldValue < 1 && goldUnit > 0)
        {
            goldUnit--;
            goldValue *= 1000;
        }
    }


    /// <summary>
    /// Three significant digits, e.g. 1.2345 at unit 1 prints 1.23 plus the unit name; unit 0 drops
    /// the fraction by an integer cast.
    /// </summary>
    public string GoldCountText3
    {
        get
        {       
            if (goldUnit == 0)
            {
                numText = ((int)(goldValue)).ToString();
            }
            else if(goldUnit == 179)
            {
                // At the top unit the mantissa can pass 1000, where G3 would switch to exponent
                // form, so it is rounded to a whole number instead.
                string valueText = decimal.Round((decimal)goldValue, 0).ToString();
                numText = valueText + ((GoldUnit)goldUnit).ToString();
            }
            else
            {
                string valueText = goldValue.ToString("G3");
                numText = valueText + ((GoldUnit)goldUnit).ToString();
            }
            return numText;
        }
        set
        {
            numText = value;
        }
    }

    /// <summary>
    /// Same as GoldCountText3 with four significant digits, e.g. 1.23456 prints as 1.235.
    /// </summary>
    public string GoldCountText4
    {
        get
        { 
            if(goldUnit == 0)
            {
                numText = ((int)(goldValue)).ToString();
            }
            else if(goldUnit == 179)
            {      
                string valueText = decimal.Round((decimal)goldValue, 0).ToString();               
                numText = valueText + ((GoldUnit)goldUnit).ToString();
            }
            else
            {
                string valueText = goldValue.ToString("G4");
                numText = valueText + ((GoldUnit)goldUnit).ToString();
            }
            return numText;
        }
        set
        {
            numText = value;
        }
    }

    /// <summary>
    /// Unit 0 prints the raw float; higher units round the mantissa to two decimals through
    /// decimal, e.g. 1.2345 becomes 1.23.
    /// </summary>
    public string GoldCountText
    {
        get
        {
            if(goldUnit == 0)
            {
                numText = goldValue.ToString();
            }
            else
            {
                float rounded = (float)decimal.Round((decimal)goldValue, 2);
                numText = rounded + ((GoldUnit)goldUnit).ToString();
            }
            return numText;
        }
        set
        {
            numText = value;
        }
    }

    /// <summary>
    /// Unit 0 rounds up, so 2.1 shows as 3; higher units round the mantissa to a whole number with
    /// decimal.Round.
    /// </summary>
    public string GoldIntCountText
    {
        get
        {
            if (goldUnit == 0)
            {
                numText = Mathf.CeilToInt(goldValue).ToString();
            }
            else
            {
                float rounded = (float)decimal.Round((decimal)goldValue, 0);
                numText = rounded + ((GoldUnit)goldUnit).ToString();
            }
            return numText;
        }
        set
        {
            numText = value;
        }
    }

    /// <summary>
    /// Decimal places shrink as the mantissa grows: below 10 keeps two, below 100 keeps one,
    /// otherwise none, so 12.345 shows as 12.3; the unit name is added only above unit 0.
    /// </summary>
    public string GetString()
    {
        if (goldUnit == 0)
        {
            float rounded;
            if (goldValue < 10)
            {
                rounded = (float)decimal.Round((decimal)goldValue, 2);
            }
            else if (goldValue < 100)
            {
                rounded = (float)decimal.Round((decimal)goldValue, 1);
            }
            else
            {
                rounded = (float)decimal.Round((decimal)goldValue, 0);
            }

            numText = rounded.ToString();
        }
        else
        {
            float rounded;
            if (goldValue < 10)
            {
                rounded = (float)decimal.Round((decimal)goldValue, 2);
            }
            else if (goldValue < 100)
            {
                rounded = (float)decimal.Round((decimal)goldValue, 1);
            }
            else
            {
                rounded = (float)decimal.Round((decimal)goldValue, 0);
            }
            numText = rounded + ((GoldUnit)goldUnit).ToString();
        }
        return numText;
    }

    /// <summary>
    /// Looks only at the last character; an empty string throws on the index.
    /// </summary>
    private bool IsNormalDigit(string value)
    {
        bool isDigit = true;
        if (value[value.Length - 1] < '0' || value[value.Length - 1] > '9')
        {
            isDigit = false;
        }
        return isDigit;
    }

    /// <summary>
    /// Collects up to the last two non-digit characters, so a two-letter suffix is taken whole and
    /// a single letter alone when a digit precedes it.
    /// </summary>
    private string GetUnitString(string value)
    {
        string unitStr = string.Empty;
        if (value.Length >= 2)
        {
            if (value[value.Length - 2] < '0' || value[value.Length - 2] > '9')
            {
                unitStr += value[value.Length - 2];
            }
        }

        if (value[value.Length - 1] < '0' || value[value.Length - 1] > '9')
        {
            unitStr += value[value.Length - 1];
        }
        return unitStr;
    }

    private int GetUnitIndex(string unit)
    {
        GoldUnit goldUnit = (GoldUnit)System.Enum.Parse(typeof(GoldUnit), unit);
        return (int)goldUnit;
    }

    /// <summary>
    /// Within four units the smaller operand is scaled down by 1000 per step, e.g. 2 at unit 3 plus
    /// 500 at unit 1 gives 2.0005 at unit 3; further apart it is below float precision and is
    /// dropped.
    /// </summary>
    public static GoldNum operator +(GoldNum A, GoldNum B)
    {

        int maxDeltaNum = 4;

        int unit = 0;
        float value = 0;

        if (A.goldUnit == B.goldUnit)
        {
            unit = A.goldUnit;
            value = A.goldValue + B.goldValue;
        }
        else if(A.goldUnit > B.goldUnit)
        {
            if(A.goldUnit - B.goldUnit <= maxDeltaNum)
            {
                unit = A.goldUnit;
                value = A.goldValue + B.goldValue / Mathf.Pow(1000, A.goldUnit - B.goldUnit);
            }
            else if(A.goldUnit - B.goldUnit > maxDeltaNum)
            {
                unit = A.goldUnit;
                value = A.goldValue;
            }
        }
        else if (A.goldUnit < B.goldUnit)
        {
            if (B.goldUnit - A.goldUnit <= maxDeltaNum)
            {
                unit = B.goldUnit;
                value = A.goldValue / Mathf.Pow(1000, B.goldUnit - A.goldUnit) + B.goldValue;
            }
            else if (B.goldUnit - A.goldUnit > maxDeltaNum)
            {
                unit = B.goldUnit;
                value = B.goldValue;
            }
        }

        // A zero result is forced to unit 0 so zero is always rebuilt at the base unit.
        if (value == 0)
        {
            unit = 0;
        }
        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());

        return C;
    }

    /// <summary>
    /// Mirrors addition; when B outranks A by more than four units, A is dropped and the result is
    /// B negated.
    /// </summary>
    public static GoldNum operator -(GoldNum A, GoldNum B)
    {

        int maxDeltaNum = 4;

        int unit = 0;
        float value = 0;

        if (A.goldUnit == B.goldUnit)
        {
            unit = A.goldUnit;
            value = A.goldValue - B.goldValue;
        }
        else if (A.goldUnit > B.goldUnit)
        {
            if (A.goldUnit - B.goldUnit <= maxDeltaNum)
            {
                unit = A.goldUnit;
                value = A.goldValue - B.goldValue / Mathf.Pow(1000, A.goldUnit - B.goldUnit);
            }
            else if (A.goldUnit - B.goldUnit > maxDeltaNum)
            {
                unit = A.goldUnit;
                value = A.goldValue;
            }
        }
        else if (A.goldUnit < B.goldUnit)
        {
            if (B.goldUnit - A.goldUnit <= maxDeltaNum)
            {
                unit = B.goldUnit;
                value = A.goldValue / Mathf.Pow(1000, B.goldUnit - A.goldUnit) - B.goldValue;
            }
            else if (B.goldUnit - A.goldUnit > maxDeltaNum)
            {
                unit = B.goldUnit;
                value = - B.goldValue;
            }
        }

        if (value == 0)
        {
            unit = 0;
        }

        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());

        return C;
    }

    /// <summary>
    /// A &gt; B holds when B - A comes out negative, read from the leading minus sign of
    /// GoldCountText.
    /// </summary>
    public static bool operator >(GoldNum A, GoldNum B)
    {
        GoldNum C = B - A;
        return C.GoldCountText.StartsWith("-");  
    }

    public static bool operator <(GoldNum A, GoldNum B)
    {
        GoldNum C = A - B;
        return C.GoldCountText.StartsWith("-"); 
    }

    /// <summary>
    /// Equality shows as the difference printing exactly 0, which subtraction produces at unit 0.
    /// </summary>
    public static bool operator >=(GoldNum A, GoldNum B)
    {
        GoldNum C = A - B;
        return !C.GoldCountText.StartsWith("-") || C.GoldCountText == "0";
    }

    public static bool operator <=(GoldNum A, GoldNum B)
    {
        GoldNum C = A - B;
        return C.GoldCountText.StartsWith("-") || C.GoldCountText == "0";
    }

    /// <summary>
    /// Scales only the mantissa and lets the constructor renormalize, e.g. 1.5 at unit 1 times 1000
    /// becomes 1.5 at unit 2.
    /// </summary>
    public static GoldNum operator *(GoldNum A,float B)
    {
        int unit;
        float value;

        unit = A.goldUnit;
        value = A.goldValue * B;

        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());
        return C;
    }

    public static GoldNum operator /(GoldNum A, float B)
    {
        int unit;
        float value;

        unit = A.goldUnit;
        value = A.goldValue / B;

        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());
        return C;
    }

    /// <summary>
    /// Units add because the powers of 1000 multiply, e.g. 2 at unit 1 times 3 at unit 2 is 6 at
    /// unit 3.
    /// </summary>
    public static GoldNum operator *(GoldNum A, GoldNum B)
    {
        int unit;
        float value;

        unit = A.goldUnit + B.goldUnit;
        value = A.goldValue * B.goldValue;

        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());
        return C;
    }

    /// <summary>
    /// Within four units the quotient is a plain number at unit 0 that the constructor carries up,
    /// e.g. 3 at unit 2 over 1.5 at unit 1 gives 2000, stored as 2 at unit 1; further apart the
    /// unit difference is kept, or the result is zero when the divisor has the larger unit.
    /// </summary>
    public static GoldNum operator /(GoldNum A, GoldNum B)
    {

        int maxDeltaNum = 4;

        int unit = 0;
        float value = 0;

        if (A.goldUnit == B.goldUnit)
        {
            unit = 0;
            value = A.goldValue / B.goldValue;
        }
        else if (A.goldUnit > B.goldUnit)
        {
            if (A.goldUnit - B.goldUnit <= maxDeltaNum)
            {
                unit = 0;
                value = A.goldValue / (B.goldValue / Mathf.Pow(1000, A.goldUnit - B.goldUnit));
            }
            else if (A.goldUnit - B.goldUnit > maxDeltaNum)
            {
                unit = A.goldUnit - B.goldUnit;
                value = A.goldValue / B.goldValue;
            }
        }
        else if (A.goldUnit < B.goldUnit)
        {
            if (B.goldUnit - A.goldUnit <= maxDeltaNum)
            {
                unit = 0;
                value = A.goldValue / Mathf.Pow(1000, B.goldUnit - A.goldUnit) / B.goldValue;
            }
            else if (B.goldUnit - A.goldUnit > maxDeltaNum)
            {
                unit = B.goldUnit;
                value = 0;          
            }
        }

        if (value == 0)
        {
            unit = 0;
        }

        GoldNum C = new GoldNum(value + ((GoldUnit)unit).ToString());

        return C;
    }

    /// <summary>
    /// Expands to a plain float by multiplying by 1000 once per unit.
    /// </summary>
    public float GetNum()
    {
        float value = goldValue;
        for (int i = 0; i < goldUnit; i++)
        {
            value *= 1000f;
        }
        return value;

    }

}
