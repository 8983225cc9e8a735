/*
 * Tests ArrayUtil's grid helpers, its eager ForEach and the hard-ID reply check. One test changes
 * the static hardID table and puts it back afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using QuavaVex.Utils;
using Xunit;

public class ArrayUtilTests
{
    [Fact]
    public void ColumnsRowsAndSequenceEquals()
    {
        var grid = new[,] { { 1, 2, 3 }, { 4, 5, 6 } };

        // Index 1 picks the middle column, 2 and 5, and the second row.
        Assert.Equal(new[] { 2, 5 }, ArrayUtil.GetColumn(grid, 1));
        Assert.Equal(new[] { 4, 5, 6 }, ArrayUtil.GetRow(grid, 1));
        Assert.True(ArrayUtil.SequenceEquals(grid, new[,] { { 1, 2, 3 }, { 4, 5, 6 } }));
        // The same values in another shape are not equal.
        Assert.False(ArrayUtil.SequenceEquals(grid, new[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } }));
        Assert.False(ArrayUtil.SequenceEquals(grid, new[,] { { 1, 2, 3 }, { 4, 5, 7 } }));
    }

    [Fact]
    public void ForEachRunsAtOnceAndReturnsTheSameEnumeration()
    {
        var seen = new List<int>();
        var source = new[] { 1, 2, 3 };

        // ForEach runs before anything enumerates the result, and it returns the source itself.
        var result = source.ForEach(seen.Add);

        Assert.Equal(source, seen);
        Assert.Same(source, result);
    }

    [Fact]
    public void HardIdReplyMatchesThePatternMadeFromTheRequest()
    {
        var request = new byte[64];
        request[8] = 0x55;
        request[4] = 3;
        // Here the request's byte 4 picks hardID entry 3, which must come back at reply byte 8,
        // and request byte 8 must come back at reply byte 1.
        ArrayUtil.hardID[3] = 0x77;
        var reply = new byte[65];
        reply[0] = 0x02;
        reply[1] = 0x55;
        reply[8] = 0x77;
        try
        {
            Assert.True(ArrayUtil.CheckHardIdReturnDataForMatch(request, reply));
            // A stray nonzero byte at 20 breaks the match.
            reply[20] = 1;
            Assert.False(ArrayUtil.CheckHardIdReturnDataForMatch(request, reply));
        }
        finally
        {
            // hardID is static, so the change is undone for the other tests.
            ArrayUtil.hardID[3] = 0;
        }
    }

    [Fact]
    public void HardIdCheckRefusesMissingShortAndOutOfRangeRequests()
    {
        var reply = new byte[65];
        reply[0] = 0x02;

        Assert.False(ArrayUtil.CheckHardIdReturnDataForMatch(null, reply));
        Assert.False(ArrayUtil.CheckHardIdReturnDataForMatch(new byte[62], reply));
        Assert.False(ArrayUtil.CheckHardIdReturnDataForMatch(new byte[63], reply));
        // Requests shorter than 64 bytes are refused, and so is a 64-byte request filled with 60.
        Assert.False(ArrayUtil.CheckHardIdReturnDataForMatch(Enumerable.Repeat((byte)60, 64).ToArray(), reply));
        Assert.True(ArrayUtil.CheckHardIdReturnDataForMatch(new byte[64], reply));
    }
}
