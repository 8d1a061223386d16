using System.Drawing;

namespace BriveVan.Registers
{
    /// <summary>
    /// One plotted report column: its points, value range, colour and whether it is shown.
    /// </summary>
    public class LineInfo
    {
        public string Description;
        public float Max;
        public float Min;
        public Color Color;
        public bool Visible;
        public float[] Points;

        public LineInfo(string description, int pointCount, int firstPoint, float max, float min, Color color, bool visible)
        {
            Description = description;
            Max = max;
            Min = min;
            Color = color;
            Visible = visible;
        }
    }
}
