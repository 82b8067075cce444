using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace torneTec.Common.Foundation.GUIDataStructures.Images
{
    /// <summary>An image with an attribute (such as its tool tip text), kept as the image's Tag in image lists.</summary>
    public class SimpleAttributedImage
    {
        public SimpleAttributedImage(Image image, object attribute)
        {
            Image = image;
            Attribute = attribute;
        }

        public Image Image { get; }

        public object Attribute { get; }
    }

    /// <summary>
    /// An image list that grows on demand: GetIndex adds an image (or attributed image) seen for
    /// the first time and gives its index; the images keep their attribute as Tag.
    /// </summary>
    public class ExtendedImageList
    {
        readonly Dictionary<object, int> indexes = new Dictionary<object, int>();
        readonly ExtendedImageList parent;

        public ExtendedImageList(ExtendedImageList parent)
        {
            this.parent = parent;
            BaseImageList = new ImageCollection();
        }

        public ImageCollection BaseImageList { get; }

        /// <summary>The index of the image; -1 for null or a value that is no image.</summary>
        public int GetIndex(object image)
        {
            if (image == null)
            {
                return -1;
            }
            int i;
            if (indexes.TryGetValue(image, out i))
            {
                return i;
            }
            Image img;
            var a = image as SimpleAttributedImage;
            if (a != null)
            {
                img = a.Image == null ? null : (Image)a.Image.Clone();
                if (img != null)
                {
                    img.Tag = a.Attribute;
                }
            }
            else
            {
                img = image as Image;
            }
            if (img == null)
            {
                return -1;
            }
            i = BaseImageList.Images.Count;
            BaseImageList.Images.Add(img);
            indexes[image] = i;
            return i;
        }
    }
}
