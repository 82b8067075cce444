using System;
using System.Drawing;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Represents an implementation of the <see cref="IAppearance"/> interface that wraps a DevExpress appearance object.
    /// </summary>
    class Appearance : IAppearance
    {
        /// <summary>
        /// All property access goes straight through to this object, so changes made here show up
        /// wherever the same DevExpress appearance is used, and no values are cached in this
        /// wrapper.
        /// </summary>
        readonly DevExpress.Utils.AppearanceObject m_AppearanceObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Appearance"/> class.
        /// </summary>
        /// <param name="aO">The appearance object that is wrapped.</param>
        public Appearance(DevExpress.Utils.AppearanceObject aO)
        {
            // The argument is stored without a null check, so a null here only fails later, on the
            // first property access.
            m_AppearanceObject = aO;
        }

        /// <summary>
        /// Gets or sets the background color of object, to which this appearance is assigned.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return m_AppearanceObject.BackColor;
            }
            set
            {
                m_AppearanceObject.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the secondary background color of object, to which this appearance is assigned.
        /// </summary>
        public Color BackColor2
        {
            get
            {
                return m_AppearanceObject.BackColor2;
            }
            set
            {
                m_AppearanceObject.BackColor2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color of the object, to which this appearance is assigned.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return m_AppearanceObject.BorderColor;
            }
            set
            {
                m_AppearanceObject.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the font (typeface and size) of the text displayed by this appearance.
        /// </summary>
        public Font Font
        {
            get
            {
                return m_AppearanceObject.Font;
            }
            set
            {
                m_AppearanceObject.Font = value;
            }
        }

        /// <summary>
        /// Not supported; accessing the height of the font throws a <see cref="NotSupportedException"/>.
        /// </summary>
        public int FontHeight
        {
            get
            {
                // Both accessors throw, so callers written against IAppearance must not touch
                // FontHeight for this wrapper; size text through Font instead.
                throw new NotSupportedException("With switch to DevExpress17.2 problems because this is not supported in applications that utilize DirectX hardware acceleration and/or Per-Monitor/HiDPI support");
            }
            set
            {
                throw new NotSupportedException("With switch to DevExpress17.2 problems because this is not supported in applications that utilize DirectX hardware acceleration and/or Per-Monitor/HiDPI support");
            }
        }
        
        /// <summary>
        /// Gets or sets the foreground color of the object, to which this appearance is assigned.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return m_AppearanceObject.ForeColor;
            }
            set
            {
                m_AppearanceObject.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background image of the object, to which this appearance is assigned.
        /// </summary>
        public Image BackgroundImage
        {
            get
            {
                // The interface name BackgroundImage maps to the DevExpress Image property, so the
                // two names refer to the same setting.
                return m_AppearanceObject.Image;
            }
            set
            {
                m_AppearanceObject.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon displayed in the Information panel (not supported in current implementation).
        /// </summary>
        public Image InfoIcon { get; set; }
        
        /// <summary>
        /// Gets or sets the text displayed in the Information panel (not supported in current implementation).
        /// </summary>
        public string InfoIconText { get; set; }
    }
}
