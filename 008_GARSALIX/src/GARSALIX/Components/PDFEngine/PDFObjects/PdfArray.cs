/*
 * Represents a PDF array as a list of PdfObject items. It offers bounds-checked access, typed
 * getters that fall back to a default when an element has another type, and conversions to number
 * arrays and to a rectangle. It writes itself in PDF syntax, where indirect-object elements become
 * references of the form "N 0 R", and also to and from XML elements named "array". Clone and
 * Resolve build new arrays from per-element results, and binary serialization stores the count
 * followed by each item under its index.
 */
using System.Text;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Xml;
using Pdf.Security;
using Pdf.Core;
namespace GARSALIX.Components.PDFEngine.PDFObjects
{
    /// <summary>
    /// The items list is the only state, so Release leaves an empty array.
    /// </summary>
    [Serializable]
    class PdfArray : PdfNode, ISerializable
    {
        // fields
        private List<PdfObject> items;

        
        // methods
        internal PdfArray() 
        {
            this.items = new List<PdfObject>();
        }

        /// <summary>
        /// Keeps the given list itself rather than a copy, so changes through either side are seen
        /// by both; its items skip the null check that Add applies.
        /// </summary>
        internal PdfArray(List<PdfObject> list)
        {
            this.items = list;
        }

        /// <summary>
        /// Each double becomes a PdfNumber in the same order; {1, 2.5} gives two numbers.
        /// </summary>
        internal PdfArray(double[] values) : this()
        {
            for (int i = 0; i < values.Length; i++)
            {
                this.items.Add(new PdfNumber(values[i]));
            }
        }

        /// <summary>
        /// Rebuilds the array from "Count" and from items stored under the keys "0", "1" and so on,
        /// which is the layout GetObjectData writes.
        /// </summary>
        protected PdfArray(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.items = new List<PdfObject>();
            int num = info.GetInt32("Count");
            for (int i = 0; i < num; i++)
            {
                PdfObject item = (PdfObject) info.GetValue(i.ToString(), typeof(PdfObject));
                this.items.Add(item);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int Count()
        {
            return this.items.Count;
        }

        /// <summary>
        /// Get and set both throw ArgumentOutOfRangeException outside 0..Count-1; set replaces an
        /// element and never appends.
        /// </summary>
        public PdfObject this[int index]
        {
            [System.Runtime.CompilerServices.SpecialName]
            get
            {
                if ((index < 0) || (index >= this.items.Count))
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return this.items[index];
            }
            [System.Runtime.CompilerServices.SpecialName]
            set
            {
                if ((index < 0) || (index >= this.items.Count))
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                this.items[index] = value;
            }
        }

        public void Add(PdfObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }
            this.items.Add(item);
        }

        /// <summary>
        /// List.Insert accepts an index from 0 to Count, where Count appends, and throws outside
        /// that range.
        /// </summary>
        public void Insert(int index, PdfObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }
            this.items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if ((index < 0) || (index >= this.items.Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }
            this.items.RemoveAt(index);
        }

        /// <summary>
        /// Does nothing when the item is absent.
        /// </summary>
        public void Remove(PdfObject item)
        {
            this.items.Remove(item);
        }

        public int IndexOf(PdfObject item)
        {
            return this.items.IndexOf(item);
        }

        internal PdfObject GetItem(int index)
        {
            if ((index < 0) || (index >= this.items.Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return this.items[index];
        }

        /// <summary>
        /// GetArray and GetReference return null when the element has another type; an index out of
        /// range still throws from GetItem.
        /// </summary>
        internal PdfArray GetArray(int index)
        {
            return (this.GetItem(index) as PdfArray);
        }

        internal PdfIndirectObject GetReference(int index)
        {
            return (this.GetItem(index) as PdfIndirectObject);
        }

        /// <summary>
        /// A non-number element reads as 0.0 instead of throwing.
        /// </summary>
        internal double GetNumber(int index)
        {
            PdfNumber number = this.GetItem(index) as PdfNumber;
            if (number != null)
            {
                return number.Value;
            }
            return 0.0;
        }

        internal int GetInteger(int index)
        {
            PdfNumber number = this.GetItem(index) as PdfNumber;
            if (number != null)
            {
                // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
                return (int) number.Value;
            }
            return 0;
        }

        internal string GetString(int index)
        {
            // Uses the element's own ToString for any type, so names, numbers and nested arrays
            // all give text; the result is null only for a null element.
            PdfObject item = this.GetItem(index);
            if (item != null)
            {
                return item.ToString();
            }
            return null;
        }

        internal PdfDictionary GetDictionary(int index)
        {
            // A direct dictionary is returned as is, an indirect object is followed through its
            // GetDictionary, and anything else gives null.
            PdfDictionary dictionary = this.GetItem(index) as PdfDictionary;
            if (dictionary != null)
            {
                return dictionary;
            }
            PdfIndirectObject reference = this.GetItem(index) as PdfIndirectObject;
            if (reference != null)
            {
                return reference.GetDictionary();
            }
            return null;
        }

        /// <summary>
        /// Every element must be a PdfNumber: for any other type the as-cast gives null and reading
        /// Value throws. Values are truncated as in GetInteger.
        /// </summary>
        public int[] ToIntArray()
        {
            int[] numArray = new int[this.items.Count];
            for (int i = 0; i < numArray.Length; i++)
            {
                PdfNumber number = this.items[i] as PdfNumber;
                numArray[i] = (int) number.Value;
            }
            return numArray;
        }

        public double[] ToFloatArray()
        {
            double[] numArray = new double[this.items.Count];
            for (int i = 0; i < numArray.Length; i++)
            {
                PdfNumber number = this.items[i] as PdfNumber;
                if (number != null)
                {
                    numArray[i] = (float) number.Value;
                }
            }
            return numArray;
        }

        /// <summary>
        /// Has the same precondition as ToIntArray: every element must be a PdfNumber.
        /// </summary>
        public double[] ToDoubleArray()
        {
            double[] numArray = new double[this.items.Count];
            for (int i = 0; i < numArray.Length; i++)
            {
                PdfNumber number = this.items[i] as PdfNumber;
                numArray[i] = number.Value;
            }
            return numArray;
        }

        /// <summary>
        /// Indirect objects print as references with generation 0, and every other element uses its
        /// own ToString. Each element is followed by a space, so the number 1 and a reference to
        /// object number 5 give "[1 5 0 R ]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < this.items.Count; i++)
            {
                PdfIndirectObject reference = this.items[i] as PdfIndirectObject;
                if (reference != null)
                {
                    builder.AppendFormat("{0} 0 R ", reference.GetObjectNumber());
                }
                else
                {
                    builder.AppendFormat("{0} ", this.items[i].ToString());
                }
            }
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Needs exactly four numbers, else returns null. Values pass through float, then corners
        /// are reordered so that left &lt;= right and bottom &lt;= top: [10 20 5 8] gives left 5,
        /// bottom 8, right 10, top 20.
        /// </summary>
        public PdfRectangle ToRectangle()
        {
            PdfRectangle rectangle = null;
            if (this.items.Count == 4 && this.items[0] is PdfNumber && this.items[1] is PdfNumber && this.items[2] is PdfNumber && this.items[3] is PdfNumber)
            {
                double left = (float) (this.items[0] as PdfNumber).Value;
                double bottom = (float) (this.items[1] as PdfNumber).Value;
                double right = (float) (this.items[2] as PdfNumber).Value;
                double top = (float) (this.items[3] as PdfNumber).Value;
                if (right < left)
                {
                    double swapX = left;
                    left = right;
                    right = swapX;
                }
                if (top < bottom)
                {
                    double swapY = bottom;
                    bottom = top;
                    top = swapY;
                }
                rectangle = new PdfRectangle(left, bottom, right, top);
            }
            return rectangle;
        }

        /// <summary>
        /// Uses the same layout as ToString, written as ASCII; direct elements write themselves
        /// inline with the same number, encryptor and offset.
        /// </summary>
        public override void WriteObject(int number, PdfEncryptor encryptor, Stream stream, long offset)
        {
            this.WriteAscii(stream, "[");
            for (int i = 0; i < this.items.Count; i++)
            {
                PdfIndirectObject reference = this.items[i] as PdfIndirectObject;
                if (reference != null)
                {
                    this.WriteAscii(stream, string.Format("{0} 0 R ", reference.GetObjectNumber()));
                }
                else
                {
                    this.items[i].WriteObject(number, encryptor, stream, offset);
                    this.WriteAscii(stream, " ");
                }
            }
            this.WriteAscii(stream, "]");
        }

        public override void Release()
        {
            this.items.Clear();
        }

        /// <summary>
        /// Builds a new array from each element's Clone, passing the same visited table to all of
        /// them.
        /// </summary>
        public override PdfObject Clone(Hashtable visited)
        {
            PdfArray array = new PdfArray();
            for (int i = 0; i < this.items.Count; i++)
            {
                array.Add(this[i].Clone(visited));
            }
            return array;
        }

        /// <summary>
        /// Builds a new array of each element's Resolve result instead of changing this one.
        /// </summary>
        public override PdfObject Resolve(bool resolve)
        {
            PdfArray array = new PdfArray();
            for (int i = 0; i < this.items.Count; i++)
            {
                array.Add(this[i].Resolve(resolve));
            }
            return array;
        }

        internal override void WriteXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("array");
            for (int i = 0; i < this.items.Count; i++)
            {
                this[i].WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A node not named "array" gives an empty array, and children that FromXml does not
        /// recognise (it returns null) are dropped.
        /// </summary>
        internal static PdfObject ParseArray(XmlNode node)
        {
            PdfArray array = new PdfArray();
            if (node.Name == "array")
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    PdfObject item = PdfObject.FromXml(node.ChildNodes[i]);
                    if (item != null)
                    {
                        array.Add(item);
                    }
                }
            }
            return array;
        }

        /// <summary>
        /// Pairs with the serialization constructor: "Count" first, then each item under its index
        /// written as a string.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Count", this.items.Count);
            for (int i = 0; i < this.items.Count; i++)
            {
                info.AddValue(i.ToString(), this.items[i]);
            }
        }
    }
}
