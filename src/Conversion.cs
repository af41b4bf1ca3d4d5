/*
 * Arithmetic and display helpers for large integers stored as decimal strings. Add, subtract,
 * multiply, divide and compare parse both strings to BigInteger, so non-numeric input throws.
 * StringMultWithDot instead does digit-by-digit long multiplication that accepts decimal points
 * and returns only the integer part. StringUnit and StringUnitBrick shorten a digit string by its
 * length alone into K, M, B and higher suffixes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Numerics;

public class Conversion : MonoBehaviour
{
    /// <summary>
    /// 字符串显示，每三位逗号
    /// </summary>
    /// <param name="value">字符串</param>
    /// <returns></returns>
    public static string StringUnit(string value)
    {
        // Only the character count is used; a minus sign or a dot would count as a digit.
        int k = value.Length;

        if (k <= 6)
        {
            if (k <= 3)
            {
                return value;
            }
            else
            {
                return value.Insert(k - 3, ",");        //插入逗号
            }
        }
        else if (k <= 9)
        {
            // Each tier drops three more trailing digits and puts a comma before the last three
            // that remain, e.g. "1234567" becomes "1234" and then "1,234K".
            value = value.Remove(k - 3, 3);
            return value.Insert(k - 6, ",") + "K";
        }
        else if (k <= 12)
        {
            value = value.Remove(k - 6, 6);
            return value.Insert(k - 9, ",") + "M";
        }
        else if (k <= 15)
        {
            value = value.Remove(k - 9, 9);
            return value.Insert(k - 12, ",") + "B";
        }
        else if (k <= 18)
        {
            value = value.Remove(k - 12, 12);
            return value.Insert(k - 15, ",") + "T";
        }
        else if (k <= 21)
        {
            value = value.Remove(k - 15, 15);
            return value.Insert(k - 18, ",") + "P";
        }
        else if (k <= 24)
        {
            value = value.Remove(k - 18, 18);
            return value.Insert(k - 21, ",") + "E";
        }
        else if (k <= 27)
        {
            value = value.Remove(k - 21, 21);
            return value.Insert(k - 24, ",") + "Z";
        }
        else if (k <= 30)
        {
            value = value.Remove(k - 24, 24);
            return value.Insert(k - 27, ",") + "Y";
        }
        // Strings longer than 30 characters give an empty label.
        return "";
    }

    public static string StringUnitBrick(string value)
    {
        // Truncates without rounding or commas: "1999" gives "1K" and "123456789" gives "123M".
        int k = value.Length;

        if (k <= 3)
        {
            return value;
        }
        else if (k <= 6)
        {
            value = value.Remove(k - 3, 3) + "K";
            return value;
        }
        else if (k <= 9)
        {
            value = value.Remove(k - 6, 6) + "M";
            return value;
        }
        else if (k <= 12)
        {
            value = value.Remove(k - 9, 9) + "B";
            return value;
        }
        else if (k <= 15)
        {
            value = value.Remove(k - 12, 12) + "T";
            return value;
        }
        else if (k <= 18)
        {
            value = value.Remove(k - 15, 15) + "P";
            return value;
        }
        else if (k <= 21)
        {
            value = value.Remove(k - 18, 18) + "E";
            return value;
        }
        else if (k <= 24)
        {
            value = value.Remove(k - 21, 21) + "Z";
            return value;
        }
        else if (k <= 27)
        {
            value = value.Remove(k - 24, 24) + "Y";
            return value;
        }
        else if (k <= 30)
        {
            // 28 to 30 characters go one tier past Y and use the suffix "aa".
            value = value.Remove(k - 27, 27) + "aa";
            return value;
        }
        return "";
    }

    /// <summary>
    /// 字符串相乘 有小数点
    /// </summary>
    /// <param name="a">被乘数</param>
    /// <param name="b">乘数</param>
    /// <returns></returns>
	public static string StringMultWithDot(string a, string b)
    {
        // Both inputs are plain digit strings with at most one '.'.
        char[] ac = a.ToCharArray();
        char[] bc = b.ToCharArray();
        int na = ac.Length;
        int nb = bc.Length;
        // Each dot counter starts at -1, becomes 0 at the '.', then counts the digits after it;
        // this gives the number of fractional digits.
        int dota = -1, dotb = -1;
        int[] tempa = new int[na + nb];
        int[] tempb = new int[na + nb];

        int j = 0;
        for (int i = 0; i < na; i++)
        {
            if (ac[i] == '.')
            {
                dota++;
                continue;
            }
            if (dota != -1)
                dota++;
            // Stores character codes, not digit values; 48 ('0') is subtracted during
            // multiplication.
            tempa[j] = Convert.ToInt32(ac[i]);
            j++;
        }

        j = 0;
        for (int i = 0; i < nb; i++)
        {
            if (bc[i] == '.')
            {
                dotb++;
                continue;
            }
            if (dotb != -1)
                dotb++;
            tempb[j] = Convert.ToInt32(bc[i]);
            j++;
        }

        // Removes the dot from the digit count so na and nb are real digit counts.
        if (dota != -1) na--;
        if (dotb != -1) nb--;
        // The product has as many fractional digits as both factors combined.
        int dot = Math.Max(dota, 0) + Math.Max(dotb, 0);
        int[] res = new int[na + nb];
        for (int i = na - 1; i >= 0; i--)
        {
            for (int p = nb - 1; p >= 0; p--)
            {
                // Long multiplication into res, carrying into the next higher cell at each step;
                // e.g. "1.5" times "3" gives res [0,4,5] with dot 1.
                res[i + p + 1] += (tempa[i] - 48) * (tempb[p] - 48);
                res[i + p] += res[i + p + 1] / 10;
                res[i + p + 1] %= 10;
            }
        }

        int pos = 0;
        // Skips leading zeros but always keeps at least one digit before the decimal point; in the
        // example pos stops at 1.
        while (pos < na + nb - dot - 1 && res[pos] == 0)
        {
            pos++;
        }
        char[] result = new char[(na + nb + 2)];
        int m = 0, n = 0;
        for (int l = pos; l < na + nb; l++)
        {
            // Once the integer digits are written, a '.' is emitted and l-- makes the same digit
            // be written on the next pass; the example builds "4.5".
            if (m == na + nb - pos - dot)
            {
                result[n] = '.';
                l--;
            }
            else
                result[n] = Convert.ToString(res[l])[0];
            n++;
            m++;
        }
        string str = new string(result, 0, n);
        // The fraction is dropped, so the example returns "4".
        str = str.Split('.')[0];
        return str;
    }

    /// <summary>
    /// 字符串相减 无小数点
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static string StringSub(string a, string b)
    {
        // Result may be negative, e.g. "5" minus "8" gives "-3".
        BigInteger ac = BigInteger.Parse(a);
        BigInteger bc = BigInteger.Parse(b);
        return (BigInteger.Subtract(ac, bc)).ToString();
    }

    /// <summary>
    /// 字符串相乘 无小数点
    /// </summary>
    /// <param name="a">被乘数</param>
    /// <param name="b">乘数</param>
    /// <returns></returns>
    public static string StringMultNoDot(string a, string b)
    {
        // An empty operand gives "1" rather than throwing.
        if (a == "" || b == "")
            return "1";
        BigInteger ac = BigInteger.Parse(a);
        BigInteger bc = BigInteger.Parse(b);
        return (BigInteger.Multiply(ac, bc)).ToString();
    }

    /// <summary>
    /// 字符串相除 无小数点
    /// </summary>
    /// <param name="a">分子</param>
    /// <param name="b">分母</param>
    /// <returns></returns>
    public static string StringDivide(string a, string b)
    {
        BigInteger ac = BigInteger.Parse(a);
        BigInteger bc = BigInteger.Parse(b);
        // BigInteger.Divide truncates toward zero and throws on a zero divisor.
        return (BigInteger.Divide(ac, bc)).ToString();
    }

    /// <summary>
    /// 字符串比较大小
    /// b大返回false
    /// a大返回true
    /// 二者相等返回true
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool StringCompare(string a, string b)
    {
        // An empty operand makes the comparison false, which callers read as "below".
        if (a == "" || b == "")
        {
            return false;
        }
        // A result of -1 (a smaller) gives false; any other result, including equality, gives
        // true.
        int compare = BigInteger.Compare(BigInteger.Parse(a), BigInteger.Parse(b));
        if (compare == 1)
        {
            return true;
        }
        else if (compare == -1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 字符串相加
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static string StringAdd(string a, string b)
    {
        // Unlimited precision, so large sums do not overflow.
        BigInteger ac = BigInteger.Parse(a);
        BigInteger bc = BigInteger.Parse(b);
        return (BigInteger.Add(ac, bc)).ToString();
    }

}
