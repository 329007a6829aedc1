/*
 * Checks MclParse: hemisphere signs, skipped blank or padded lines, plain degrees, and negative
 * line numbers for unreadable lines.
 */
using Xunit;

public class MclParseTests
{
	[Fact]
	public void ReadingRules()
	{
		using (MclParse parse = new MclParse())
		{
			Assert.Equal(2, parse.read("S47:30.000\r\n\r\n  N10:15  ", 'N', 'S'));
			Assert.Equal(new[] { -47.5, 10.25 }, parse.getValues());
			Assert.Equal(1, parse.read("W008:30.000", 'E', 'W'));
			Assert.Equal(new[] { -8.5 }, parse.getValues());
			Assert.Equal(2, parse.read("045\n45.5", '\0', '\0'));
			Assert.Equal(new[] { 45.0, 45.5 }, parse.getValues());
			// The blank second line still counts toward the line number, so the bad third line
			// gives -3.
			Assert.Equal(-3, parse.read("N10:00.000\n\nX10:00.000", 'N', 'S'));
			Assert.Equal(-1, parse.read("45x", '\0', '\0'));
		}
	}
}
