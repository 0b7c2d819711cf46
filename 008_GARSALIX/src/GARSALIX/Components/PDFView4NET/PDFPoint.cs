namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// A point in PDF page space.
    /// </summary>
    public class PDFPoint
    {
        private double x;
        private double y;

        public PDFPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
