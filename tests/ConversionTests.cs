/*
 * Tests for Conversion's arithmetic on numbers held as decimal strings and for its two display
 * formats. StringUnit keeps up to six digits with commas and then uses K, M or B, still with comma
 * groups, returning empty past its largest unit. StringUnitBrick keeps only the whole leading
 * part, so 1500000 becomes 1M, and continues past B with two-letter units such as aa at 10^27.
 */
using Xunit;

public class ConversionTests
{
    [Fact]
    public void StringUnit_CommasAndUnits()
    {
        Assert.Equal("999", Conversion.StringUnit("999"));
        Assert.Equal("1,000", Conversion.StringUnit("1000"));
        Assert.Equal("123,456", Conversion.StringUnit("123456"));
        Assert.Equal("1,234K", Conversion.StringUnit("1234567"));
        Assert.Equal("12,345M", Conversion.StringUnit("12345678901"));
        Assert.Equal("1,000B", Conversion.StringUnit("1000000000000"));
        // A 31-digit value has no unit left and yields an empty string.
        Assert.Equal("", Conversion.StringUnit(new string('9', 31)));
    }

    [Fact]
    public void StringUnitBrick_ShortUnits()
    {
        Assert.Equal("999", Conversion.StringUnitBrick("999"));
        Assert.Equal("25K", Conversion.StringUnitBrick("25000"));
        Assert.Equal("1M", Conversion.StringUnitBrick("1500000"));
        Assert.Equal("12B", Conversion.StringUnitBrick("12345678901"));
        Assert.Equal("1aa", Conversion.StringUnitBrick("1" + new string('0', 27)));
    }

    [Fact]
    public void Arithmetic_AddSubMultDivideCompare()
    {
        Assert.Equal("100000000000000000000", Conversion.StringAdd("99999999999999999999", "1"));
        Assert.Equal("-5", Conversion.StringSub("5", "10"));
        Assert.Equal("1000000000000000000000000", Conversion.StringMultNoDot("1000000000000", "1000000000000"));
        // StringMultNoDot treats an empty factor as 1, while StringCompare does not rank an empty
        // string at or above 1.
        Assert.Equal("1", Conversion.StringMultNoDot("", "7"));
        // StringDivide drops the remainder, so 100 / 3 gives 33, and StringCompare is true for
        // greater or equal.
        Assert.Equal("33", Conversion.StringDivide("100", "3"));
        Assert.True(Conversion.StringCompare("10", "9"));
        Assert.True(Conversion.StringCompare("7", "7"));
        Assert.False(Conversion.StringCompare("9", "10"));
        Assert.False(Conversion.StringCompare("", "1"));
    }

    [Fact]
    public void StringMultWithDot_PointsInOneOrBothFactors()
    {
        // The fractional part of the product is dropped: 2.5 × 5.2 = 13.0 gives 13, 100 × 1.07
        // gives 107, and 0.5 × 1 gives 0.
        Assert.Equal("3", Conversion.StringMultWithDot("1.5", "2"));
        Assert.Equal("107", Conversion.StringMultWithDot("100", "1.07"));
        Assert.Equal("13", Conversion.StringMultWithDot("2.5", "5.2"));
        Assert.Equal("56088", Conversion.StringMultWithDot("123", "456"));
        Assert.Equal("0", Conversion.StringMultWithDot("0", "5"));
        Assert.Equal("0", Conversion.StringMultWithDot("0.5", "1"));
    }
}
