/*
 * Hands out typed data accessors for role-interface properties and implementation-type role
 * checks, taken from an Access object. Every method follows one path: it ignores its receiver,
 * casts access.DataAspect to IAccessorAccess and asks GetDataAccessor<T> for an accessor named by
 * a string literal, then returns it unchanged. The methods on Implementation types all request
 * "IsOfRole" with that type's name as a second argument, while the methods on RoleInterface
 * property types pass only the property name. Nothing is cached or shared between calls, and no
 * call depends on another having run first, so each call makes a fresh request.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;

  public static partial class PropertyAndAssociationExtensions
  {
    /// <summary>
    /// The receiver is never read, so this can be called on a null SlotIOAdaptor reference; its
    /// static type only selects this overload and, with it, the role string "SlotIOAdaptor".
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.SlotIOAdaptor dummy, Access access)
    {
      // The explicit cast throws InvalidCastException when DataAspect is not an IAccessorAccess, a
      // null access throws NullReferenceException when DataAspect is read, and a null DataAspect
      // casts to null and then fails on the call; nothing here catches these, so they reach the
      // caller.
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "SlotIOAdaptor");
    }

    /// <summary>
    /// Property accessors are keyed by the literal alone, so renaming this method leaves the
    /// requested name "SerialNumber" unchanged, while editing the literal changes which accessor is
    /// requested.
    /// </summary>
    public static IDataAccessor<String> SerialNumber(this RoleInterface.DeviceStubProperty dummy, Access access)
    {
      // The accessor object is returned, not a value; getting the actual string goes through the
      // returned IDataAccessor<String>, whose members are not touched here.
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("SerialNumber");
    }

    public static IDataAccessor<Boolean> IsDeleted(this RoleInterface.DeviceStubProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsDeleted");
    }

    /// <summary>
    /// Same shape as the SlotIOAdaptor overload, with only the second argument changed to
    /// "DeviceStub"; in each IsOfRole overload that string equals the receiver's type name.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.DeviceStub dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "DeviceStub");
    }

    /// <summary>
    /// The request for "Name" with type String is identical here and on PhsIoRouterProperty,
    /// PhsIoBoardProperty, ExtensionBoardProperty and IOChannelSetProperty, and no argument carries
    /// the receiver type, so these overloads differ only in which receiver the compiler accepts.
    /// </summary>
    public static IDataAccessor<String> Name(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Name");
    }

    public static IDataAccessor<String> SystemName(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("SystemName");
    }

    public static IDataAccessor<String> FirmwareVersion(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FirmwareVersion");
    }

    /// <summary>
    /// FirmwareLastUpdate, like FpgaLastUpdate and AdjustmentDate further down, is requested with
    /// String as its type argument, so no date type is involved at this layer.
    /// </summary>
    public static IDataAccessor<String> FirmwareLastUpdate(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FirmwareLastUpdate");
    }

    public static IDataAccessor<String> FirmwareSize(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FirmwareSize");
    }

    public static IDataAccessor<String> FpgaVersion(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaVersion");
    }

    public static IDataAccessor<String> FpgaLastUpdate(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaLastUpdate");
    }

    public static IDataAccessor<String> FpgaSize(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaSize");
    }

    public static IDataAccessor<String> Vendor(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Vendor");
    }

    public static IDataAccessor<String> ModelType(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("ModelType");
    }

    /// <summary>
    /// ActiveFirmware and ActiveFpga are the only ProcessorBoardProperty accessors typed UInt32;
    /// the rest of this group are String except MpConnections.
    /// </summary>
    public static IDataAccessor<UInt32> ActiveFirmware(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("ActiveFirmware");
    }

    public static IDataAccessor<UInt32> ActiveFpga(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("ActiveFpga");
    }

    public static IDataAccessor<String> Panel(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Panel");
    }

    /// <summary>
    /// The compiler requires the return type and the type argument to agree, because the accessor
    /// is returned without conversion; the value maps each UInt32 key to a Tuple of two UInt32
    /// values, and this is the only dictionary-valued accessor here.
    /// </summary>
    public static IDataAccessor<IDictionary<UInt32,Tuple<UInt32,UInt32>>> MpConnections(this RoleInterface.ProcessorBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<IDictionary<UInt32,Tuple<UInt32,UInt32>>>("MpConnections");
    }

    /// <summary>
    /// The role string "ProcessorBoard" is what separates this check from the other IsOfRole
    /// overloads, since the key "IsOfRole" is the same for all of them.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.ProcessorBoard dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "ProcessorBoard");
    }

    /// <summary>
    /// Slot is requested as Int32 for EmbeddedIOBoardProperty, EmbeddedIOModuleProperty,
    /// PiggybackIOModuleProperty and ExtensionBoardProperty alike, so these four overloads make
    /// identical GetDataAccessor calls.
    /// </summary>
    public static IDataAccessor<Int32> Slot(this RoleInterface.EmbeddedIOBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("Slot");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.EmbeddedIOBoard dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "EmbeddedIOBoard");
    }

    /// <summary>
    /// Identical to the FpgaVersion requests on ProcessorBoardProperty and PhsIoBoardProperty: same
    /// key, same String type argument.
    /// </summary>
    public static IDataAccessor<String> FpgaVersion(this RoleInterface.EmbeddedIOModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaVersion");
    }

    public static IDataAccessor<Int32> Slot(this RoleInterface.EmbeddedIOModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("Slot");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.EmbeddedIOModule dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "EmbeddedIOModule");
    }

    public static IDataAccessor<Int32> Slot(this RoleInterface.PiggybackIOModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("Slot");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.PiggybackIOModule dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "PiggybackIOModule");
    }

    public static IDataAccessor<String> Name(this RoleInterface.PhsIoRouterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Name");
    }

    /// <summary>
    /// PhsBusAddress is requested the same way for PhsIoRouterProperty and PhsIoBoardProperty, as a
    /// String.
    /// </summary>
    public static IDataAccessor<String> PhsBusAddress(this RoleInterface.PhsIoRouterProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("PhsBusAddress");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.PhsIoRouter dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "PhsIoRouter");
    }

    public static IDataAccessor<String> Name(this RoleInterface.PhsIoBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Name");
    }

    public static IDataAccessor<String> FirmwareVersion(this RoleInterface.PhsIoBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FirmwareVersion");
    }

    public static IDataAccessor<String> FpgaVersion(this RoleInterface.PhsIoBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaVersion");
    }

    public static IDataAccessor<String> PhsBusAddress(this RoleInterface.PhsIoBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("PhsBusAddress");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.PhsIoBoard dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "PhsIoBoard");
    }

    public static IDataAccessor<String> Name(this RoleInterface.ExtensionBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Name");
    }

    public static IDataAccessor<Int32> Slot(this RoleInterface.ExtensionBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("Slot");
    }

    public static IDataAccessor<String> FirmwareVersion(this RoleInterface.ExtensionBoardProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FirmwareVersion");
    }

    public static IDataAccessor<Boolean> IsOfRole(this Implementation.ExtensionBoard dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "ExtensionBoard");
    }

    /// <summary>
    /// A method named Type is allowed here because it is only reachable through an
    /// ExtensionBoardIoModuleProperty receiver and does not hide System.Type for other code in the
    /// class.
    /// </summary>
    public static IDataAccessor<UInt32> Type(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("Type");
    }

    public static IDataAccessor<String> Version(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Version");
    }

    /// <summary>
    /// This and the other NumberOf... accessors through NumberOfCanChannels are all typed UInt32,
    /// so the counts they carry cannot be negative at the type level.
    /// </summary>
    public static IDataAccessor<UInt32> NumberOfDioCl1Channels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfDioCl1Channels");
    }

    public static IDataAccessor<UInt32> NumberOfDioCl2Channels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfDioCl2Channels");
    }

    public static IDataAccessor<UInt32> NumberOfAdcCl1Channels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfAdcCl1Channels");
    }

    public static IDataAccessor<UInt32> NumberOfAdcCl2Channels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfAdcCl2Channels");
    }

    public static IDataAccessor<UInt32> NumberOfDacCl1Channels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfDacCl1Channels");
    }

    public static IDataAccessor<UInt32> NumberOfUartChannels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfUartChannels");
    }

    public static IDataAccessor<UInt32> NumberOfResolverChannels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfResolverChannels");
    }

    /// <summary>
    /// AdjustmentDate is requested as a String, so any parsing into a date happens outside this
    /// method.
    /// </summary>
    public static IDataAccessor<String> AdjustmentDate(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("AdjustmentDate");
    }

    public static IDataAccessor<String> FpgaName(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaName");
    }

    public static IDataAccessor<String> FpgaDevice(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("FpgaDevice");
    }

    /// <summary>
    /// FpgaLogicCells, FpgaBlockRam and FpgaDspSlices are signed Int32, unlike the UInt32 channel
    /// counts above; in C# arithmetic mixing the two promotes both to long.
    /// </summary>
    public static IDataAccessor<Int32> FpgaLogicCells(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("FpgaLogicCells");
    }

    public static IDataAccessor<Int32> FpgaBlockRam(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("FpgaBlockRam");
    }

    public static IDataAccessor<Int32> FpgaDspSlices(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("FpgaDspSlices");
    }

    public static IDataAccessor<UInt32> NumberOfCanChannels(this RoleInterface.ExtensionBoardIoModuleProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<UInt32>("NumberOfCanChannels");
    }

    /// <summary>
    /// The role string "ExtensionBoardIoModule" matches the receiver type name in the same way as
    /// the earlier overloads.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.ExtensionBoardIoModule dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "ExtensionBoardIoModule");
    }

    public static IDataAccessor<String> Name(this RoleInterface.IOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("Name");
    }

    /// <summary>
    /// ChannelType is requested as a String, while SystemType just below is an Int32.
    /// </summary>
    public static IDataAccessor<String> ChannelType(this RoleInterface.IOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("ChannelType");
    }

    public static IDataAccessor<Int32> SystemType(this RoleInterface.IOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("SystemType");
    }

    /// <summary>
    /// The IsOfRole check for IOChannelSet passes "IOChannelSet"; the CommonIOChannelSetProperty
    /// accessors that follow have no matching IsOfRole overload in this class.
    /// </summary>
    public static IDataAccessor<Boolean> IsOfRole(this Implementation.IOChannelSet dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Boolean>("IsOfRole", "IOChannelSet");
    }

    /// <summary>
    /// FiuChannelType is an Int32 accessor under its own key and is a separate request from the
    /// String-typed ChannelType on IOChannelSetProperty.
    /// </summary>
    public static IDataAccessor<Int32> FiuChannelType(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("FiuChannelType");
    }

    public static IDataAccessor<Int32> MaxCount(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Int32>("MaxCount");
    }

    /// <summary>
    /// Functionality is the only list-valued accessor here; the type argument IList&lt;Int32&gt;
    /// must match exactly what the return type declares.
    /// </summary>
    public static IDataAccessor<IList<Int32>> Functionality(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<IList<Int32>>("Functionality");
    }

    /// <summary>
    /// VoltageRange, CurrentRange and ControlRange are the only Double-valued accessors in this
    /// class.
    /// </summary>
    public static IDataAccessor<Double> VoltageRange(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Double>("VoltageRange");
    }

    public static IDataAccessor<Double> CurrentRange(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Double>("CurrentRange");
    }

    /// <summary>
    /// Makes the same request, key "ModelType" and type String, as the ProcessorBoardProperty
    /// overload.
    /// </summary>
    public static IDataAccessor<String> ModelType(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<String>("ModelType");
    }

    /// <summary>
    /// The last accessor in the class, following the same cast-then-request path as every other
    /// method with no extra handling.
    /// </summary>
    public static IDataAccessor<Double> ControlRange(this RoleInterface.CommonIOChannelSetProperty dummy, Access access)
    {
      return ((IAccessorAccess)access.DataAspect).GetDataAccessor<Double>("ControlRange");
    }
  }
}
