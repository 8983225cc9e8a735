// Stand-in for the AwesomeCharts asset's AwesomeCharts.LineDataSet.
using System.Collections.Generic;

namespace AwesomeCharts
{
    public class LineDataSet
    {
        public List<LineEntry> Entries = new List<LineEntry>();

        public LineEntry GetEntryAt(int index) => Entries[index];
    }
}
