// The PDF colour values and functions already stand under other names: a gray colour is
// Primitives.GrayColorValue, an RGB colour Cipher.RgbColorValue (both PdfColorSpaces.ColorValue),
// and a PDF function (the tint transform of a Separation or DeviceN space) is
// Functions.GeometryBase, the base of the sampled, exponential, stitching and PostScript functions.
global using GrayColor = Primitives.GrayColorValue;
global using RgbColor = Cipher.RgbColorValue;
global using TintTransform = Functions.GeometryBase;

// IndexedColorSpace imports the namespace that the tint transform came from.
namespace ns11
{
}
