// 替身：Aspose.Words（付费库，不使用），只有 006_GarteRel 的 CompressWordImage 调用的成员。
// 建立在 Open XML SDK（DocumentFormat.OpenXml）上：打开 .docx，找出正文、页眉、页脚里的图片，保存、替换图片，保存文档。
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Words
{
    public enum NodeType
    {
        Shape
    }

    public enum SaveFormat
    {
        Docx
    }

    /// <summary>不授予任何许可：不生成密钥或许可文件，也不抛出异常。</summary>
    public class License
    {
        /// <summary>
        /// Returns without reading any license file, whereas Aspose.Words throws when the named
        /// license cannot be found.
        /// </summary>
        public void SetLicense(string licenseName)
        {
        }
    }

    public abstract class Node
    {
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> nodes;

        internal NodeCollection(List<Node> nodes)
        {
            this.nodes = nodes;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return nodes.GetEnumerator();
        }
    }

    /// <summary>只支持 .docx；文件读入内存后打开，原文件不被占用。</summary>
    public class Document
    {
        private readonly WordprocessingDocument package;

        public Document(string fileName)
        {
            MemoryStream stream = new MemoryStream();
            byte[] bytes = File.ReadAllBytes(fileName);
            stream.Write(bytes, 0, bytes.Length);
            package = WordprocessingDocument.Open(stream, true);
        }

        /// <summary>图片：DrawingML 的 a:blip 与 VML 的 v:imagedata，在正文、页眉和页脚中查找。</summary>
        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep = true)
        {
            // nodeType and isDeep are ignored here: only image elements are gathered, from the
            // whole body, headers and footers. Aspose.Words with isDeep false returns only direct
            // children, and with NodeType.Shape it also returns shapes that hold no image.
            List<Node> shapes = new List<Node>();
            MainDocumentPart main = package.MainDocumentPart;
            List<OpenXmlPart> parts = new List<OpenXmlPart> { main };
            parts.AddRange(main.HeaderParts);
            parts.AddRange(main.FooterParts);
            foreach (OpenXmlPart part in parts)
            {
                foreach (OpenXmlElement element in part.RootElement.Descendants())
                {
                    if (element is DocumentFormat.OpenXml.Drawing.Blip || element is DocumentFormat.OpenXml.Vml.ImageData)
                    {
                        shapes.Add(new Shape(part, element));
                    }
                }
            }
            return new NodeCollection(shapes);
        }

        /// <summary>
        /// saveFormat is ignored and the package is always written as .docx, whereas Aspose.Words
        /// writes in the format given.
        /// </summary>
        public void Save(string fileName, SaveFormat saveFormat)
        {
            package.SaveAs(fileName).Dispose();
        }
    }

    public static class FileFormatUtil
    {
        public static string ImageTypeToExtension(ImageType imageType)
        {
            return imageType == ImageType.Unknown ? ".bin" : "." + imageType.ToString().ToLowerInvariant();
        }
    }
}

namespace Aspose.Words.Drawing
{
    public enum ImageType
    {
        Unknown,
        Emf,
        Wmf,
        Jpeg,
        Png,
        Bmp,
        Gif,
        Tiff
    }

    public class Shape : Node
    {
        internal Shape(OpenXmlPart part, OpenXmlElement element)
        {
            ImageData = new ImageData(part, element);
        }

        public bool HasImage
        {
            get { return ImageData.Part != null; }
        }

        public ImageData ImageData { get; private set; }
    }

    public class ImageData
    {
        private const string RelationshipNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        private readonly OpenXmlPart owner;

        private readonly OpenXmlElement element;

        private readonly string attributeName;

        internal ImageData(OpenXmlPart owner, OpenXmlElement element)
        {
            this.owner = owner;
            this.element = element;
            attributeName = element is DocumentFormat.OpenXml.Drawing.Blip ? "embed" : "id";
        }

        private string RelationshipId
        {
            get { return element.GetAttributes().FirstOrDefault(a => a.LocalName == attributeName && a.NamespaceUri == RelationshipNamespace).Value; }
        }

        internal ImagePart Part
        {
            get
            {
                OpenXmlPart part;
                string id = RelationshipId;
                return !string.IsNullOrEmpty(id) && owner.TryGetPartById(id, out part) ? part as ImagePart : null;
            }
        }

        public ImageType ImageType
        {
            get
            {
                switch (Part.ContentType)
                {
                    case "image/x-emf": return ImageType.Emf;
                    case "image/x-wmf": return ImageType.Wmf;
                    case "image/jpeg": return ImageType.Jpeg;
                    case "image/png": return ImageType.Png;
                    case "image/bmp": return ImageType.Bmp;
                    case "image/gif": return ImageType.Gif;
                    case "image/tiff": return ImageType.Tiff;
                    default: return ImageType.Unknown;
                }
            }
        }

        public void Save(string fileName)
        {
            using (Stream source = Part.GetStream(FileMode.Open, FileAccess.Read))
            using (FileStream target = File.Create(fileName))
            {
                source.CopyTo(target);
            }
        }

        /// <summary>
        /// 按文件内容（而不是扩展名）判断图片格式，加入新的图片部件并让本图片指向它；
        /// 旧部件不再被引用时删除。
        /// </summary>
        public void SetImage(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string oldId = RelationshipId;
            ImagePart part = owner.AddNewPart<ImagePart>(SniffContentType(bytes, Part.ContentType), null);
            using (Stream target = part.GetStream(FileMode.Create, FileAccess.Write))
            {
                target.Write(bytes, 0, bytes.Length);
            }
            element.SetAttribute(new OpenXmlAttribute("r", attributeName, RelationshipNamespace, owner.GetIdOfPart(part)));
            bool stillUsed = owner.RootElement.Descendants().Any(e => e.GetAttributes().Any(a => a.NamespaceUri == RelationshipNamespace && a.Value == oldId));
            if (!stillUsed)
            {
                owner.DeletePart(oldId);
            }
        }

        private static string SniffContentType(byte[] bytes, string oldContentType)
        {
            if (bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                return "image/jpeg";
            }
            if (bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
            {
                return "image/png";
            }
            if (bytes.Length > 3 && bytes[0] == (byte)'G' && bytes[1] == (byte)'I' && bytes[2] == (byte)'F')
            {
                return "image/gif";
            }
            if (bytes.Length > 1 && bytes[0] == (byte)'B' && bytes[1] == (byte)'M')
            {
                return "image/bmp";
            }
            return oldContentType;
        }
    }
}
