// Stand-in for the AwesomeCharts asset's AwesomeCharts.LineChart: a chart of one or more data sets.
using UnityEngine;

namespace AwesomeCharts
{
    public class LineChart : MonoBehaviour
    {
        private readonly LineData data = new LineData();

        public LineData GetChartData() => data;

        /// <summary>
        /// Sets the value of the first data set's entry at point.x to point.y.
        /// </summary>
        public void editYpoints(Vector2 point)
        {
            data.DataSets[0].GetEntryAt((int)point.x).Value = point.y;
        }
    }
}
