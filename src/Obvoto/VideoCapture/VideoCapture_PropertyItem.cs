/*
 * Holds a video item's metadata in a struct whose sequential, Unicode layout lets it pass to and
 * from native code, with each string kept in a fixed-size inline buffer. Two items are equal only
 * when every field matches, so changes can be detected by comparing values.
 */
namespace Obvoto.VideoCapture {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The VideoCapture_PropertyItem struct used to represent a metadata field of a video
    /// </summary>
    [StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)]
    public struct VideoCapture_PropertyItem {
        
        /// <summary>
        /// Fields are laid out in declaration order, so reordering, adding or resizing any field
        /// changes the native layout that unmanaged code reads.
        /// </summary>
        public int handle;
        
        /// <summary>
        /// Stored inline as 260 UTF-16 characters, including the terminating null, so at most 259
        /// characters survive marshaling and longer text is truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
        public string baseFilename;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string itemTitle;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string gameTitle;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string gameLevel;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string configuration;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string gamingDevice;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string captureDevice;
        
        /// <summary>
        /// Description and tags get 1024-character buffers, four times the size of the other text
        /// fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=1024)]
        public string description;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=1024)]
        public string tags;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string originalFrameFormat;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string originalFilename;
        
        public long utcDateCreation;
        
        public long utcDateModification;
        
        /// <summary>
        /// Gives how many entries the block referenced by shareItems holds.
        /// </summary>
        public int shareItemsCount;
        
        /// <summary>
        /// A raw address; nothing in this struct reads or frees the memory it points to.
        /// </summary>
        public IntPtr shareItems;
        
        public long currentDurationMs;
        
        public long originalSizeByte;
        
        public double horizontalCroppingPercent;
        
        public double verticalCroppingPercent;

        /// <summary>
        /// Checks fields one by one and returns at the first mismatch. Strings compare by ordinal
        /// content, so a null field and an empty string are unequal.
        /// </summary>
        public static bool operator ==(VideoCapture_PropertyItem item1, VideoCapture_PropertyItem item2)
        {
            if (item1.handle != item2.handle)
                return false;
            if (item1.baseFilename != item2.baseFilename)
                return false;
            if (item1.itemTitle != item2.itemTitle)
                return false;
            if (item1.gameTitle != item2.gameTitle)
                return false;
            if (item1.gameLevel != item2.gameLevel)
                return false;
            if (item1.gamingDevice != item2.gamingDevice)
                return false;
            if (item1.configuration != item2.configuration)
                return false;
            if (item1.captureDevice != item2.captureDevice)
                return false;

            if (item1.description != item2.description)
                return false;
            if (item1.tags != item2.tags)
                return false;
            if (item1.utcDateCreation != item2.utcDateCreation)
                return false;
            if (item1.utcDateModification != item2.utcDateModification)
                return false;
            if (item1.shareItemsCount != item2.shareItemsCount)
                return false;
            // Compares addresses only, so two items pointing to different blocks with identical
            // contents are unequal.
            if (item1.shareItems != item2.shareItems)
                return false;
            if (item1.currentDurationMs != item2.currentDurationMs)
                return false;
            if (item1.originalSizeByte != item2.originalSizeByte)
                return false;
            if (item1.originalFrameFormat != item2.originalFrameFormat)
                return false;
            if (item1.originalFilename != item2.originalFilename)
                return false;
            // Uses floating-point inequality, so a NaN cropping value makes an item unequal even
            // to an exact copy of itself.
            if (item1.horizontalCroppingPercent != item2.horizontalCroppingPercent)
                return false;
            if (item1.verticalCroppingPercent != item2.verticalCroppingPercent)
                return false;

            return true;
        }

        public static bool operator !=(VideoCapture_PropertyItem item1, VideoCapture_PropertyItem item2)
        {
            return !(item1 == item2);
        }
        /// <summary>
        /// Returns false for null or any other type before unboxing, so the cast cannot throw.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is VideoCapture_PropertyItem && this == (VideoCapture_PropertyItem)obj;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
