// Stand-in for the AwesomeCharts asset's AwesomeCharts.LineData.
using System.Collections.Generic;

namespace AwesomeCharts
{
    public class LineData
    {
        public List<LineDataSet> DataSets = new List<LineDataSet>();
    }
}
