/*
 * Stores an optional dialog width and height and moves them to and from a settings section as
 * whole numbers. A stored value of zero or less reads back as null, and null is saved as zero.
 */
using System;
using torneTec.Common.Configuration;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal abstract class DialogSettings : UserSettings
    {
        private const string WidthName = "Width";
        private const string HeightName = "Height";

        internal DialogSettings(string subSection)
            : base(subSection)
        {
        }

        internal double? Width { get; set; }

        internal double? Height { get; set; }

        internal override void Read(IReadSettings reader, string section)
        {
            section = GetSection(section);
            var width = reader.ReadInt32(section, WidthName);
            Width = width > 0 ? width : (double?)null;
            var height = reader.ReadInt32(section, HeightName);
            Height = height > 0 ? height : (double?)null;
        }

        internal override void Save(IWriteSettings writer, string section)
        {
            section = GetSection(section);
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even. For
            // example, 300.5 saves as 300 and 301.5 saves as 302. NaN or a value outside the int
            // range throws OverflowException.
            var width = Width.HasValue ? Convert.ToInt32(Width.Value) : 0;
            writer.WriteInt32(section, WidthName, width);
            var height = Height.HasValue ? Convert.ToInt32(Height.Value) : 0;
            writer.WriteInt32(section, HeightName, height);
        }

        /// <summary>
        /// Copies both nullable values as they are, so a null size stays null in the target.
        /// </summary>
        protected void CopyTo(DialogSettings settings)
        {
            settings.Width = Width;
            settings.Height = Height;
        }
    }
}
