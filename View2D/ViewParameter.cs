/*
 * Loads a fixed set of picture sizes and layout numbers from "parameter.xml" the first time the
 * static Get property is read, and keeps them in one shared instance. The private constructor
 * walks the file's elements and matches each element name to a field, reading its content as an
 * integer. The X and Y halves of each Vector2 come from two separate elements. After loading, the
 * values are exposed only through read-only properties, so they stay as read for the instance's
 * lifetime.
 */
using System.Xml;
using Microsoft.Xna.Framework;

namespace View2D
{
    /// <summary>
    /// rappresenta la vista in generale 
    /// </summary>
    public class ViewParameter
    {
        /// <summary>
        /// Null until the first read of Get, which creates the instance; every later read returns
        /// this same object.
        /// </summary>
        static ViewParameter singleViewParameter;

        /// <summary>
        /// Each size is filled from two elements, one for X and one for Y. A component whose
        /// element is absent from the file stays at zero.
        /// </summary>
        private Vector2 pictureSizeBarracks;
        private Vector2 pictureSizeArchery;
        private Vector2 pictureSizeStable;
        private Vector2 pictureSizeTower;
        private Vector2 pictureSizeMine;

        private Vector2 pictureSizeUnitWarrior;
        private Vector2 pictureSizeUnitArcher;
        private Vector2 pictureSizeUnitCavalry;

        /// <summary>
        /// Like the vectors, these integers stay zero when their element is absent.
        /// </summary>
        private int sizeInfoTable;

        private int offsetCenter;
        private int screenScale;

        public static ViewParameter Get
        {
            get
            {
                // Only the first access pays for opening and parsing the file.
                if (singleViewParameter == null)
                {
                    singleViewParameter = new ViewParameter();
                }

                return ViewParameter.singleViewParameter;
            }
        }

        private ViewParameter()
        {
            XmlReader reader;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // Fragment conformance lets the reader accept several top-level elements without one
            // enclosing root.
            readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            // Dropping whitespace and comment nodes leaves the loop with elements, text and end
            // tags to step through.
            readerSettings.IgnoreWhitespace = true;
            readerSettings.IgnoreComments = true;
            // The relative path is resolved against the process's current directory. If the file
            // can't be opened, Create throws, and so does the first read of Get.
            reader = XmlReader.Create("parameter.xml", readerSettings);

            reader.Read();
            while (!reader.EOF)
            {
                // Nodes that are not elements, such as end tags, are skipped one at a time.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }

                // Each matched case calls ReadElementContentAsInt, which reads the text and moves
                // past the end tag, so the loop advances without another Read. Content that isn't
                // an integer makes it throw. If an element appears twice, the later value wins.
                // For example, <pictureSizeTowerX>64</pictureSizeTowerX> sets pictureSizeTower.X
                // to 64.
                switch (reader.Name)
                {
                    case "pictureSizeBarracksX":
                        pictureSizeBarracks.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeBarracksY":
                        pictureSizeBarracks.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeArcheryX":
                        pictureSizeArchery.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeArcheryY":
                        pictureSizeArchery.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeStableX":
                        pictureSizeStable.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeStableY":
                        pictureSizeStable.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeTowerX":
                        pictureSizeTower.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeTowerY":
                        pictureSizeTower.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeMineX":
                        pictureSizeMine.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeMineY":
                        pictureSizeMine.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitWarriorX":
                        pictureSizeUnitWarrior.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitWarriorY":
                        pictureSizeUnitWarrior.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitArcherX":
                        pictureSizeUnitArcher.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitArcherY":
                        pictureSizeUnitArcher.Y = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitCavalryX":
                        pictureSizeUnitCavalry.X = reader.ReadElementContentAsInt();
                        break;

                    case "pictureSizeUnitCavalryY":
                        pictureSizeUnitCavalry.Y = reader.ReadElementContentAsInt();
                        break;

                    case "sizeInfoTable":
                        sizeInfoTable = reader.ReadElementContentAsInt();
                        break;

                    case "offsetCenter":
                        offsetCenter = reader.ReadElementContentAsInt();
                        break;

                    case "screenScale":
                        screenScale = reader.ReadElementContentAsInt();
                        break;

                    // An unknown element, such as an enclosing root, advances by a single node.
                    // That steps inside it, so known elements nested within are still read.
                    default:
                        reader.Read();
                        break;
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Vector2 is a struct, so each getter hands back a copy, and callers cannot alter the
        /// stored sizes through it.
        /// </summary>
        public Vector2 PictureSizeBarracks
        {
            get { return this.pictureSizeBarracks; }
        }

        public Vector2 PictureSizeArchery
        {
            get { return this.pictureSizeArchery; }
        }

        public Vector2 PictureSizeStable
        {
            get { return this.pictureSizeStable; }
        }

        public Vector2 PictureSizeTower
        {
            get { return this.pictureSizeTower; }
        }

        public Vector2 PictureSizeMine
        {
            get { return this.pictureSizeMine; }
        }

        public Vector2 PictureSizeUnitWarrior
        {
            get { return this.pictureSizeUnitWarrior; }
        }

        public Vector2 PictureSizeUnitArcher
        {
            get { return this.pictureSizeUnitArcher; }
        }

        public Vector2 PictureSizeUnitCavalry
        {
            get { return this.pictureSizeUnitCavalry; }
        }

        public int SizeInfoTable
        {
            get { return this.sizeInfoTable; }
        }

        public int OffsetCenter
        {
            get { return this.offsetCenter; }
        }

        public int ScreenScale
        {
            get { return this.screenScale; }
        }
    }
}
