/*
 * Lists I/O platform types as a COM-visible enum whose members are numbered one apart, from
 * Unknown = 0 up to DS1521 = 83, with no gaps or repeats. Each member carries a
 * LocalizableEnumDescription attribute. Its first argument is a resource key made of the prefix
 * IDS_ENUM_IO_PLATFORM_TYPE_ plus the member name in upper case. Its second and third arguments
 * are the same two name strings on every member. COM clients and stored settings see the numeric
 * values, not the declaration order or the names, so existing values must stay fixed and a new
 * member takes the next free number.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

/// <summary>
/// torneTec namespace
/// </summary>
namespace torneTec {
   /// <summary>
   /// Platform management namespace
   /// </summary>
   namespace PlatformManagement {
      /// <summary>
      /// Automation namespace.
      /// </summary>
      namespace Automation {
      /// <summary>
      /// ComVisible(true) makes the enum visible to COM and scripting clients. With no explicit
      /// base type it is stored as a 32-bit int, and COM callers pass those raw integers, so
      /// renumbering or removing a member changes what an integer already held elsewhere means. The
      /// Description attribute gives fixed text for the type as a whole and is separate from the
      /// localizable per-member descriptions.
      /// </summary>
      [ComVisible(true)]
      [Description("IOPlatformType enumeration")]
      public enum IOPlatformType {
         /// <summary>
         /// Unknown holds 0, which is also default(IOPlatformType), so an uninitialized field or a
         /// zeroed struct reads as Unknown rather than as a real platform. Its resource key is the
         /// only one whose suffix differs from the member name in case (UNKNOWN versus Unknown);
         /// every other key repeats the name exactly.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_UNKNOWN",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         Unknown = 0,
         /// <summary>
         /// Values rise by one from here, so this is not a set of bit flags. Combining members with
         /// | yields another member: DS2001 (1) | DS2002 (2) gives 3, which is DS2003. Compare
         /// values with == or switch, never with bitwise tests.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2001",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2001 = 1,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2002",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2002 = 2,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2003",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2003 = 3,
         /// <summary>
         /// DS2001 through DS2004 occupy 1 to 4, so in this first run the last digit of each name
         /// happens to equal its value; that match ends with the next member.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2004",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2004 = 4,
         /// <summary>
         /// From DS2004 = 4 to DS2101 = 5 the name number jumps by 97 while the value rises by only
         /// 1, so a member's value cannot be computed from its name; reference the member itself
         /// instead.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2101",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2101 = 5,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2102",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2102 = 6,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2103",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2103 = 7,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2201",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2201 = 8,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2202",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2202 = 9,
         /// <summary>
         /// DS2210 = 10 and DS2211 = 11 follow DS2201 = 8 and DS2202 = 9, so name-sorted and
         /// value-sorted lists still agree through this stretch; they first diverge at DS4504 = 36.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2210",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2210 = 10,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2211",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2211 = 11,
         /// <summary>
         /// (IOPlatformType)13 formats as "DS2302" through ToString because enum formatting looks
         /// up the name by value; an int received from a COM call and cast to this type therefore
         /// lands on whichever member owns that number.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2301",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2301 = 12,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2302",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2302 = 13,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2401",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2401 = 14,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS3001",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS3001 = 15,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS3002",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS3002 = 16,
         /// <summary>
         /// The DS4xxx members start here at 17 but are not contiguous. DS4001 to DS4003 take 17 to
         /// 19, DS4504, DS4505 and DS4201S come after the DS5xxx run as 36 to 38, and DS4004 only
         /// appears at 45.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4001",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4001 = 17,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4002",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4002 = 18,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4003",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4003 = 19,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4101",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4101 = 20,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4110",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4110 = 21,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4120",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4120 = 22,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4121",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4121 = 23,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4201",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4201 = 24,
         /// <summary>
         /// DS4301 = 25, DS4302 = 26 and DS4330 = 27 have consecutive values even though the name
         /// number jumps from 4302 to 4330; gaps between names never leave gaps between values in
         /// this enum.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4301",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4301 = 25,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4302",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4302 = 26,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4330",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4330 = 27,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4401",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4401 = 28,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4501",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4501 = 29,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4502",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4502 = 30,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4503",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4503 = 31,
         /// <summary>
         /// DS5001 = 32 begins the first DS5xxx run, which ends at DS5202 = 35. DS5203 is declared
         /// separately as 44, so a range test such as value &gt;= DS5001 &amp;&amp; value &lt;=
         /// DS5202 misses it.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS5001",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS5001 = 32,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS5101",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS5101 = 33,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS5201",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS5201 = 34,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS5202",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS5202 = 35,
         /// <summary>
         /// DS4504 = 36 is declared after DS5202 = 35, which breaks name order. Enum.GetValues
         /// returns members sorted by value, so a list built from it shows DS5202 before DS4504
         /// even though the names sort the other way.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4504",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4504 = 36,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4505",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4505 = 37,
         /// <summary>
         /// DS4201S = 38 is a separate member from DS4201 = 24, with its own key ending in S. With
         /// default case-sensitive matching, Enum.Parse maps "DS4201S" and "DS4201" to these two
         /// distinct values, while "ds4201s" fails unless ignoreCase is true.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4201S",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4201S = 38,
         /// <summary>
         /// DS2601 = 39 starts a block of DS2xxx members after the DS4xxx and DS5xxx ones, so the
         /// leading digits of a name no longer group members by value: DS2601 (39) is well above
         /// DS4201 (24).
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2601",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2601 = 39,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2621",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2621 = 40,
         /// <summary>
         /// DS2642 = 41 sits between DS2621 = 40 and DS2671 = 42, a short run where name order and
         /// value order agree again after the out-of-order middle of the list.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2642",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2642 = 41,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2671",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2671 = 42,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2901",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2901 = 43,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS5203",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS5203 = 44,
         /// <summary>
         /// DS4004 holds 45 although DS4003 is 19. Every value is written out explicitly, so moving
         /// a declaration does not change its number. Reusing a literal such as 45 would give one
         /// value two names, and Enum.GetName would return only one of them.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS4004",
                    "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
                    "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS4004 = 45,
         /// <summary>
         /// DS802 = 46 is the only name with three digits after DS. In a text sort of names it
         /// falls after DS6602 because '8' follows '6', even though 802 is numerically the smallest
         /// name number.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS802",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS802 = 46,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2551",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2551 = 47,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2502",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2502 = 48,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2672",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2672 = 49,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2680",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2680 = 50,
         /// <summary>
         /// DS2680RT = 51 is its own value next to DS2680 = 50. The RT suffix is part of both the
         /// identifier and the resource key, so the two members have distinct keys.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2680RT",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2680RT = 51,
         /// <summary>
         /// DS2907 = 52 and DS2908 = 57 are adjacent by name but five apart in value, so deriving
         /// one from the other by adding 1 gives DS2690 (53) instead.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2907",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2907 = 52,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2690",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2690 = 53,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2702",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2702 = 54,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2703",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2703 = 55,
         /// <summary>
         /// DS2655 = 56 and DS2656 = 58 are split by DS2908 = 57, so a range check written as
         /// DS2655 to DS2656 also includes DS2908.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2655",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2655 = 56,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2908",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2908 = 57,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS2656",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS2656 = 58,
         /// <summary>
         /// DS6301 = 59 opens the DS6xxx members, which run through DS6321 = 79 in non-numeric name
         /// order: DS6072 is 60 while DS6071 is 71.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6301",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6301 = 59,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6072",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6072 = 60,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6331",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6331 = 61,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6332",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6332 = 62,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6341",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6341 = 63,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6351",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6351 = 64,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6411",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6411 = 65,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6221",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6221 = 66,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6101",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6101 = 67,
         /// <summary>
         /// DS6201 = 68 and DS6202 = 69 are a consecutive pair, but DS6221 = 66 and DS6241 = 72
         /// bracket them with DS6101, DS6311 and DS6071 in between, so no single value range holds
         /// exactly the DS62xx members.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6201",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6201 = 68,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6202",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6202 = 69,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6311",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6311 = 70,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6071",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6071 = 71,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6241",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6241 = 72,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6333",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6333 = 73,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6334",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6334 = 74,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6335",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6335 = 75,
         /// <summary>
         /// DS6601 = 76 and DS6602 = 77 are followed by DS6121 = 78 and DS6321 = 79, the last
         /// DS6xxx values before the DS15xx members begin at 80.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6601",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6601 = 76,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6602",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6602 = 77,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6121",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6121 = 78,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS6321",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS6321 = 79,
         /// <summary>
         /// DS1511 = 80 has the lowest name number but one of the highest values. An array or table
         /// indexed by the integer value needs 84 slots, 0 through 83, to cover every member.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS1511",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS1511 = 80,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS1513",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS1513 = 81,
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS1514",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS1514 = 82,
         /// <summary>
         /// DS1521 = 83 is the last and largest value. A new member goes after it as 84, with a key
         /// built from IDS_ENUM_IO_PLATFORM_TYPE_ plus its name like the others. Casting any int
         /// outside 0 to 83 to this type still compiles and runs, but Enum.IsDefined returns false
         /// for it and ToString yields the bare number.
         /// </summary>
         [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_IO_PLATFORM_TYPE_DS1521",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources",
            "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
         DS1521 = 83
      }
      }
   }
}
