/*
 * Holds a page's width and height as two floats. Both are set by the constructor and can be
 * changed afterwards through the properties. No check keeps either value positive.
 */
namespace GARSALIX.Components.PDFRender4NET
{
    /// <summary>
    /// Width and height of a page.
    /// </summary>
    public class PDFSize
    {
        private float width;
        private float height;

        public PDFSize(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public float Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }
    }
}
