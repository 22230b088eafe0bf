/*
 * Checks the shared library's text helpers, called both as string extension methods and as static
 * members; each assertion pairs an input with the exact output or exception expected. Tests that
 * depend on the current culture set it inside a try block and restore the machine culture in
 * finally, so later tests run under the original culture. Padding expectations follow one width
 * rule: integer places, plus one for a non-empty separator, plus decimal places.
 */
using System;
using System.Globalization;
using Braranex.SDK;
using Braranex.SDK.CommonsUtils;
using static Braranex.SDK.CommonsUtils.CultureUtils;
using static Braranex.SDK.CommonsUtils.PaddingUtils;
using Xunit;

namespace Braranex.Tests
{
	// Strings, fixed-width fields, paths and URLs, numbers and dates, cultures
	public class TextUtilsTests
	{
		[Fact]
		public void StringHelpers_CutCompareAndParseAsACallerUsesThem()
		{
			// LeftPart(3) gives "ABI" and RightPart(5) gives "11101"; MiddlePart(3, 7) takes
			// indexes 3 through 7 inclusive, giving "05428".
			string code = "ABI05428CAB11101";
			Assert.Equal("ABI", code.LeftPart(3));
			Assert.Equal("11101", code.RightPart(5));
			Assert.Equal("05428", code.MiddlePart(3, 7));
			// Whitespace-only strings count as empty, so "  " falls back to the default; the first
			// argument of EqualOfAny switches on case-insensitive matching.
			Assert.True(" ".IsEmpty());
			Assert.Equal("n/d", "  ".GetDefaultIfEmpty("n/d"));
			Assert.True("Pdf".EqualOfAny(true, "doc", "PDF"));
			Assert.Equal(42, "42".TryParseToInt32(0));
			// With the day first, "05/03/2024" is 5 March.
			Assert.Equal(new DateTime(2024, 3, 5), "05/03/2024".GetDate("dd/MM/yyyy"));
		}

		[Fact]
		public void StringHelpers_ComparisonsPartsTrimmingAndSplitting()
		{
			// Comparisons are case-sensitive unless the flag is true; with false, "Pdf" matches
			// neither entry and Contains does not find "WORLD".
			Assert.False("abc".IsEqual("ABC"));
			Assert.True("abc".IsEqual("ABC", true));
			Assert.False("Pdf".EqualOfAny(false, "doc", "PDF"));
			Assert.False("Hello World".Contains("WORLD", false));

			// Returns the first differing index, 2 for "abc" against "abX"; when one string is a
			// prefix of the other it returns the shorter length, 3.
			Assert.Equal(2, StringsUtils.CompareAndGetFirstBreakIndex("abc", "abX"));
			Assert.Equal(3, StringsUtils.CompareAndGetFirstBreakIndex("abc", "abcdef"));

			// A length past the end returns the whole string, but a null string or an end index
			// equal to the length (3 for "abc") throws ArgumentException.
			Assert.Equal("abc", "abc".LeftPart(10));
			Assert.Throws<ArgumentException>(() => ((string)null).RightPart(1));
			Assert.Throws<ArgumentException>(() => "abc".MiddlePart(1, 3));

			// Trim and TrimEnd drop every repeat of the token, so both ".bak" suffixes go, while
			// ReplaceStart replaces one match only: "PATH" matches ignoring case and is removed,
			// and the second "path" stays.
			Assert.Equal("data", "--data--".Trim("-", StringComparison.Ordinal));
			Assert.Equal("file", "file.bak.bak".TrimEnd(".bak", StringComparison.Ordinal));
			Assert.Equal("path", "PATHpath".ReplaceStart("path", "", StringComparison.OrdinalIgnoreCase));
			Assert.Equal(@"D:\dati\in", @"C:\dati\in".ReplaceStart(@"C:\", @"D:\", StringComparison.Ordinal));
			Assert.Equal("report.pdf", "report.txt".ReplaceEnd(".txt", ".pdf", StringComparison.Ordinal));
			// A null entry in the search list is skipped; "X" and "Y" each become "-".
			Assert.Equal("a-b-c", "aXbYc".ReplaceAll(new[] { "X", null, "Y" }, "-", false));
			// The last chunk keeps what is left over: seven characters in threes end with "g".
			Assert.Equal(new[] { "abc", "def", "g" }, "abcdefg".SplitOnFixedLengthSubStrings(3));
			// Both CRLF and LF split lines, a trailing line end adds a final empty element, and a
			// whitespace-only string gives no lines.
			Assert.Equal(new[] { "one", "two", "" }, "one\r\ntwo\n".SplitLines());
			Assert.Empty(" ".SplitLines());
		}

		[Fact]
		public void StringHelpers_ParsingNumbersAndDates()
		{
			// Unparsable text returns the supplied default, 7.
			Assert.Equal(7, "x".TryParseToInt32(7));
			Assert.Equal(1234, "1,234".TryParseToInt32(0));
			// Under it-IT the comma is the decimal separator, so "12,5" is 12.5.
			Assert.Equal(12.5m, "12,5".TryParseToDecimal(0m, new CultureInfo("it-IT")));
			Assert.True("-12,5".IsNumeric());
			Assert.True("+12".IsInteger());
			Assert.False("99999999999".IsIntegerInRange(0, 100));
			CultureInfo machineCulture = CultureInfo.CurrentCulture;
			// en-US uses a point for decimals, so "12,5" passing here shows the comma is accepted
			// anyway.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			try
			{
				// comma and point are both the decimal separator, whatever the culture
				Assert.True("12,5".IsNumericInRange(12, 13));
				Assert.False(".".IsNumeric());
				Assert.False(".".IsNumericInRange(0, 1));
			}
			finally
			{
				CultureInfo.CurrentCulture = machineCulture;
			}
			// 2024 is a leap year, so 29 February parses there but not in 2023; an empty format
			// throws ArgumentException.
			Assert.True("2024-02-29".IsDate("yyyy-MM-dd"));
			Assert.False("2023-02-29".IsDate("yyyy-MM-dd"));
			Assert.Throws<ArgumentException>(() => "2024".IsDate(""));
			Assert.Null("".GetDate("dd/MM/yyyy", false, CultureInfo.InvariantCulture));
			// Eight digits give midnight of that day and twelve add hours and minutes; letters,
			// month 13, 30 February and hour 25 all give DateTime.MinValue instead of throwing.
			Assert.Equal(new DateTime(2024, 3, 5), "20240305".ToDateTime_yyyyMMdd_());
			Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), "202403051430".ToDateTime_yyyyMMdd_());
			Assert.Equal(DateTime.MinValue, "2024AB05".ToDateTime_yyyyMMdd_());
			Assert.Equal(DateTime.MinValue, "20241305".ToDateTime_yyyyMMdd_());
			Assert.Equal(DateTime.MinValue, "202402301200".ToDateTime_yyyyMMdd_());
			Assert.Equal(DateTime.MinValue, "202403052500".ToDateTime_yyyyMMdd_());
		}

		[Theory]
		[InlineData("Braranex", 3780124777u)]
		[InlineData("abc", 1920975550u)]
		[InlineData("Città", 904441793u)]
		[InlineData("", 0u)]
		public void MurmurHash2_CodeIsTheMurmurHash2OfTheUtf8Bytes(string text, uint expected)
		{
			// expected: MurmurHash2 reference algorithm, seed 0xc58f1a7b, computed apart
			Assert.Equal(expected, text.GetMurmur2HashCode());
		}

		[Fact]
		public void Padding_FixedWidthFieldsInBothAlignments()
		{
			// Left alignment adds spaces on the right up to the width, 10 here.
			Assert.Equal("ROSSI     ", PadString("ROSSI", 10, AlignmentTypes.LeftAlign));
			// 5 integer places, a one-character separator and 2 decimals make 8 characters, so
			// "12,34" gets three spaces after it, or in front of it when right-aligned.
			Assert.Equal("12,34   ", PadDecimal(12.345m, 5, 2, ",", AlignmentTypes.LeftAlign));
			Assert.Equal("   12,34", PadDecimal(12.345m, 5, 2, ",", AlignmentTypes.RightAlign));
			// dates are read and written in the current culture's calendar
			CultureInfo machineCulture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("it-IT");
			try
			{
				// The DateTime is written as ddMMyy, six characters, then padded to 8; the string
				// overload first parses with yyyyMMdd.
				Assert.Equal("050324  ", PadDateTime(new DateTime(2024, 3, 5), "yyyyMMdd", "ddMMyy", 8, ' ', AlignmentTypes.LeftAlign));
				Assert.Equal("  050324", PadDateTime("20240305", "yyyyMMdd", "ddMMyy", 8, ' ', AlignmentTypes.RightAlign));
			}
			finally
			{
				CultureInfo.CurrentCulture = machineCulture;
			}
		}

		[Fact]
		public void Padding_EmptyValuesIntegerPartsAndThousandSeparator()
		{
			// A null value fills the whole width with the pad character: five '*', or eight spaces
			// for a null decimal of 5 + 1 + 2.
			Assert.Equal("*****", PadString(null, 5, '*', AlignmentTypes.RightAlign));
			Assert.Equal(new string(' ', 8), PadDecimal(null, 5, 2, ",", AlignmentTypes.LeftAlign));
			Assert.Equal("######", PadDateTime((DateTime?)null, "yyyyMMdd", "ddMMyy", 6, '#', AlignmentTypes.LeftAlign));
			// A string that does not match yyyyMMdd gives only padding, as null does.
			Assert.Equal("      ", PadDateTime("2024-13-45", "yyyyMMdd", "ddMMyy", 6, ' ', AlignmentTypes.LeftAlign));
			// Extra decimals are cut, not rounded, so 12.9 with no decimals gives "12"; an empty
			// separator takes no place, so the width stays 5.
			Assert.Equal("12   ", PadDecimal(12.9m, 5, 0, "", AlignmentTypes.LeftAlign));
			Assert.Equal("    0", PadDecimal(0m, 5, 0, "", AlignmentTypes.RightAlign));
			// Thousands separators count inside the integer places: "1.234.567" fills exactly 9,
			// so the '0' pad character never shows.
			Assert.Equal("1.234.567,89", PadDecimal(1234567.891m, 9, 2, ",", ".", '0', true, AlignmentTypes.RightAlign));
			// the integer part longer than its field is cut on the left
			Assert.Equal("234.567,00", PadDecimal(1234567m, 7, 2, ",", ".", ' ', true, AlignmentTypes.RightAlign));
		}

		[Fact]
		public void Paths_CombineWinPathUrlAndChangeExtension()
		{
			// Null and whitespace parts are skipped and doubled backslashes at the joins collapse,
			// while the leading "\\" of a UNC share is kept.
			Assert.Equal(@"C:\data\in\file.txt", PathsUtils.CombineWinPath(@"C:\data\", @"\in\", null, " ", "file.txt"));
			Assert.Equal(@"\\server\share\dir\file.txt", PathsUtils.CombineWinPath(@"\\server\share\", "dir", "file.txt"));

			// Backslashes become slashes, extra slashes and spaces at the joins are removed, empty
			// parts are skipped and no trailing slash is left; the "//" after the scheme survives.
			Assert.Equal("http://host/app/api/items", PathsUtils.CombineUrl("http://host/", "/app//", @"api\items/"));
			Assert.Equal("http://host/a/b", PathsUtils.CombineUrl("http://host", " a", "", "b "));
			// Only the last extension is replaced; a name without one comes back unchanged.
			Assert.Equal("http://host/docs/report.xml", PathsUtils.ChangeFileExtensionFromUri("http://host/docs/report.pdf", ".xml"));
			Assert.Equal("noextension", PathsUtils.ChangeFileExtensionFromUri("noextension", ".xml"));
		}

		/// <summary>
		/// A drive letter or a leading "\\" makes a path absolute; a path with separators but no
		/// drive, or one starting with a single "\", counts as relative, while a bare name like "a"
		/// does not.
		/// </summary>
		[Theory]
		[InlineData(@"..\conf\app.xml", true)]
		[InlineData(@"conf\app.xml", true)]
		[InlineData(@"\conf", true)]
		[InlineData(@"C:\conf", false)]
		[InlineData(@"\\server\share", false)]
		[InlineData("a", false)]
		public void Paths_IsRelative(string path, bool expected)
		{
			Assert.Equal(expected, PathsUtils.IsRelative(path));
		}

		[Fact]
		public void Iban_ValidAndWrongCheckCode()
		{
			string controlCode = null;
			// A valid Italian IBAN also fills the ref control code.
			Assert.True(FincialsUtils.ValidateItalianIBAN("IT60X0542811101000000123456", ref controlCode));
			Assert.NotNull(controlCode);

			string error = null;
			// Changing the check digits from 60 to 61 fails with "Control code check" and resets
			// controlCode to null.
			Assert.False(FincialsUtils.ValidateIBAN("IT61X0542811101000000123456", null, ref controlCode, ref error));
			Assert.Null(controlCode);
			Assert.Equal("Control code check", error);
		}

		[Fact]
		public void Iban_LengthCountryAndCharactersRules()
		{
			string controlCode = null, error = null;
			// Surrounding spaces and lower case are accepted, and lengths depend on the country:
			// 27 characters for FR and 22 for DE.
			Assert.True(FincialsUtils.ValidateIBAN(" fr1420041010050500013m02606 ", ref controlCode));
			Assert.True(FincialsUtils.ValidateIBAN("DE89370400440532013000", ref controlCode));
			// Allowing only IT and SM rejects a French IBAN with "Invalid country code"; an
			// Italian one of 25 characters, two short, fails on length.
			Assert.False(FincialsUtils.ValidateIBAN("FR1420041010050500013M02606", new[] { "IT", "SM" }, ref controlCode, ref error));
			Assert.Equal("Invalid country code", error);
			Assert.False(FincialsUtils.ValidateIBAN("IT60X05428111010000001234", null, ref controlCode, ref error));
			Assert.Equal("Invalid Iban length", error);
		}

		[Fact]
		public void Math_TruncationAndRoundingUp()
		{
			// Truncation moves toward zero for both signs, so 1.239 and -1.239 become 1.23 and
			// -1.23; RoundUp raises 1.231 to 1.24 but keeps an exact 1.23.
			Assert.Equal(1.23m, MathUtils.TruncateDecimal(1.239m, 2));
			Assert.Equal(-1.23m, MathUtils.TruncateDecimal(-1.239m, 2));
			Assert.Equal(1.24m, MathUtils.RoundUp(1.231m, 2));
			Assert.Equal(1.23m, MathUtils.RoundUp(1.23m, 2));
			// The double overload is compared to 10 decimal places because a binary double cannot
			// hold 1.24 exactly.
			Assert.Equal(1.24, MathUtils.RoundUp(1.231, 2), 10);
		}

		[Fact]
		public void DateTimeUtils_ParseAndDayRanges()
		{
			Assert.Equal(new DateTime(2024, 3, 5), DateTimeUtils.NullableParseExact("05/03/2024", "dd/MM/yyyy", CultureInfo.InvariantCulture));
			// Blank input gives null, and text in another layout throws ArgumentException.
			Assert.Null(DateTimeUtils.NullableParseExact(" ", "dd/MM/yyyy", CultureInfo.InvariantCulture));
			Assert.Throws<ArgumentException>(() => DateTimeUtils.NullableParseExact("2024-03-05", "dd/MM/yyyy", CultureInfo.InvariantCulture));

			// The range includes both ends and crosses 29 February 2024; swapping the bounds
			// returns the same days in descending order.
			DateTime d1 = new DateTime(2024, 2, 28), d3 = new DateTime(2024, 3, 1);
			Assert.Equal(new[] { d1, d1.AddDays(1), d3 }, DateTimeUtils.GetRangeAsDaysArray(d1, d3));
			Assert.Equal(new[] { d3, d1.AddDays(1), d1 }, DateTimeUtils.GetRangeAsDaysArray(d3, d1));
		}

		[Fact]
		public void Cultures_LanguageNamesInEachIsoFormatAndBack()
		{
			CultureInfo de = new CultureInfo("de-DE");
			// ISO 639-1 codes have two letters, while 639-2 has a terminology code (deu) and a
			// bibliographic code (ger).
			Assert.Equal("de", GetLanguageName(de, ISOLanguageNameFormats.ISO639_1));
			Assert.Equal("deu", GetLanguageName(de, ISOLanguageNameFormats.ISO639_2T));
			Assert.Equal("ger", GetLanguageName(de, ISOLanguageNameFormats.ISO639_2B));

			// The reverse lookup ignores case, as "FRA" shows.
			Assert.Equal("fr", GetNewFromISOLanguageName("FRA", ISOLanguageNameFormats.ISO639_2T).TwoLetterISOLanguageName);
			Assert.Equal("fr", GetNewFromISOLanguageName("fre", ISOLanguageNameFormats.ISO639_2B).TwoLetterISOLanguageName);
		}

		[Fact]
		public void Cultures_WrongLengthsAndUnknownCodes()
		{
			// A code whose length does not fit the format throws ArgumentException; a well-formed
			// but unknown code gives null.
			Assert.Throws<ArgumentException>(() => GetNewFromISOLanguageName("deu", ISOLanguageNameFormats.ISO639_1));
			Assert.Throws<ArgumentException>(() => GetNewFromISOLanguageName("de", ISOLanguageNameFormats.ISO639_2B));
			Assert.Null(GetNewFromISOLanguageName("xyz", ISOLanguageNameFormats.ISO639_2T));
		}
	}
}
