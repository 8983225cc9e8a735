// Stand-in for the AwesomeCharts asset's AwesomeCharts.LineEntry.
namespace AwesomeCharts
{
    public class LineEntry
    {
        public float Value { get; set; }
    }
}
