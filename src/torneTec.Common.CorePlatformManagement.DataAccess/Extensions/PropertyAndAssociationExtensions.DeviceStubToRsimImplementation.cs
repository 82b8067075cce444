/*
 * Declares, inside the static Implementation class nested in PropertyAndAssociationExtensions, a
 * flat set of sealed types that have no fields, one per device or hardware-function name, and each
 * implements IHideObjectMethods. Most of them expose a Property getter and an Association getter,
 * each typed with a matching companion type. Every getter returns the null literal, so callers get
 * the static type these members declare rather than an object. The types hold no state and share
 * none, and no call order is needed: creating an instance and reading its getters does no work.
 * Each explicit GetType forwards to object.GetType, which for a sealed type always reports the
 * class itself.
 */
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
using torneTec.DataAccessDataAccess.RoleInterface;
using System;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    #region Declaration
    public static partial class PropertyAndAssociationExtensions
    {
        public static partial class Implementation
        {
            public sealed partial class DeviceStub : IHideObjectMethods
            {
                #region Associations
                /// <summary>
                /// DeviceStub declares only this Association getter and no Property getter, unlike
                /// most classes below. It returns null on every read, so member access on the
                /// result, such as Association.X, compiles but throws NullReferenceException at run
                /// time.
                /// </summary>
                public DeviceStubAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                /// <summary>
                /// DeviceStub is partial, so this explicit parameterless constructor is the only
                /// one any part of the class may declare; a second would be a duplicate-member
                /// error. The body is empty because there are no fields to set up.
                /// </summary>
                public DeviceStub() { }
                #endregion
                /// <summary>
                /// This is an explicit interface member, reachable only through an
                /// IHideObjectMethods reference. The plain GetType() call inside it therefore binds
                /// to the inherited object.GetType and does not call itself. Because DeviceStub is
                /// sealed, the result is always typeof(DeviceStub).
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// ProcessorBoard has the full pattern of a Property getter and an Association getter.
            /// It is not partial, so every member it has is declared here.
            /// </summary>
            public sealed class ProcessorBoard : IHideObjectMethods
            {
                #region Properties
                /// <summary>
                /// The property's type is ProcessorBoardProperty, but the getter always yields
                /// null, so two reads give equal results and neither can be dereferenced.
                /// </summary>
                public ProcessorBoardProperty Property { get { return null; } }
                #endregion
                #region Associations
                /// <summary>
                /// The companion types follow one naming rule: the class name plus "Property" or
                /// "Association". For example, ProcessorBoard pairs with ProcessorBoardProperty and
                /// ProcessorBoardAssociation. Renaming a class here means renaming both companion
                /// types to keep the pattern.
                /// </summary>
                public ProcessorBoardAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                /// <summary>
                /// The constructor is written out but matches the default one the compiler would
                /// emit, so new ProcessorBoard() takes no arguments and cannot fail.
                /// </summary>
                public ProcessorBoard() { }
                #endregion
                /// <summary>
                /// Example: given IHideObjectMethods h = new ProcessorBoard(), h.GetType() returns
                /// typeof(ProcessorBoard), the same value as ((object)h).GetType().
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// EmbeddedIOBoard, ProcessorBoard and the other board types do not derive from one
            /// another. Code that must accept several of them can only share the IHideObjectMethods
            /// interface or object.
            /// </summary>
            public sealed class EmbeddedIOBoard : IHideObjectMethods
            {
                #region Properties
                public EmbeddedIOBoardProperty Property { get { return null; } }
                #endregion
                #region Associations
                public EmbeddedIOBoardAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public EmbeddedIOBoard() { }
                #endregion
                /// <summary>
                /// This forwarding is repeated in each class because explicit interface
                /// implementations are not inherited across unrelated classes. Every class here
                /// needs its own copy.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// EmbeddedIOModule differs from EmbeddedIOBoard only in its last word, but the two are
            /// unrelated types. Swapping one for the other changes the Property and Association
            /// types a caller sees.
            /// </summary>
            public sealed class EmbeddedIOModule : IHideObjectMethods
            {
                #region Properties
                public EmbeddedIOModuleProperty Property { get { return null; } }
                #endregion
                #region Associations
                public EmbeddedIOModuleAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public EmbeddedIOModule() { }
                #endregion
                /// <summary>
                /// Since EmbeddedIOModule is sealed, no subclass can make this call report a more
                /// derived type.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Being sealed, PiggybackIOModule cannot be extended. A new variant needs its own
            /// sibling class here with its own pair of companion types.
            /// </summary>
            public sealed class PiggybackIOModule : IHideObjectMethods
            {
                #region Properties
                public PiggybackIOModuleProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PiggybackIOModuleAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                /// <summary>
                /// The empty body leaves nothing to initialize; the object has no per-instance data
                /// apart from its identity.
                /// </summary>
                public PiggybackIOModule() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PhsIoRouter, PhsIoBoard and ExtensionBoardIoModule spell "Io" in mixed case, while
            /// other names use "IO". Identifiers are case-sensitive, so references must use exactly
            /// this spelling, including in the companion types.
            /// </summary>
            public sealed class PhsIoRouter : IHideObjectMethods
            {
                #region Properties
                public PhsIoRouterProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PhsIoRouterAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PhsIoRouter() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PhsIoBoard has the same member set as PhsIoRouter, but the two types cannot be
            /// converted into each other.
            /// </summary>
            public sealed class PhsIoBoard : IHideObjectMethods
            {
                #region Properties
                public PhsIoBoardProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PhsIoBoardAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PhsIoBoard() { }
                #endregion
                /// <summary>
                /// The return value is typeof(PhsIoBoard) for every instance, because the sealed
                /// class fixes the runtime type.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// ExtensionBoard is declared separately from ExtensionBoardIoModule below. Nesting in
            /// the name implies no nesting in C#: both are direct members of Implementation.
            /// </summary>
            public sealed class ExtensionBoard : IHideObjectMethods
            {
                #region Properties
                public ExtensionBoardProperty Property { get { return null; } }
                #endregion
                #region Associations
                public ExtensionBoardAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                /// <summary>
                /// The constructor is public, so any code that can see Implementation can create an
                /// ExtensionBoard with new.
                /// </summary>
                public ExtensionBoard() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// ExtensionBoardIoModule holds no reference to any ExtensionBoard instance. Its
            /// Association getter returns null like the rest, so no link between the two exists at
            /// run time.
            /// </summary>
            public sealed class ExtensionBoardIoModule : IHideObjectMethods
            {
                #region Properties
                public ExtensionBoardIoModuleProperty Property { get { return null; } }
                #endregion
                #region Associations
                public ExtensionBoardIoModuleAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public ExtensionBoardIoModule() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// IOChannelSet is the first of three channel-set types; CommonIOChannelSet and
            /// IOModuleChannelSet follow. Each has distinct companion types, so their Property
            /// values cannot be mixed up by the compiler.
            /// </summary>
            public sealed class IOChannelSet : IHideObjectMethods
            {
                #region Properties
                public IOChannelSetProperty Property { get { return null; } }
                #endregion
                #region Associations
                public IOChannelSetAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public IOChannelSet() { }
                #endregion
                /// <summary>
                /// This returns typeof(IOChannelSet). A switch over GetType() results could tell
                /// the three set types apart.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CommonIOChannelSet does not inherit from IOChannelSet even though its name extends
            /// it. An is IOChannelSet test on an instance of it is false.
            /// </summary>
            public sealed class CommonIOChannelSet : IHideObjectMethods
            {
                #region Properties
                public CommonIOChannelSetProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CommonIOChannelSetAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CommonIOChannelSet() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// IOModuleChannelSet is likewise independent of IOChannelSet and CommonIOChannelSet
            /// and has the same two null-returning getters.
            /// </summary>
            public sealed class IOModuleChannelSet : IHideObjectMethods
            {
                #region Properties
                public IOModuleChannelSetProperty Property { get { return null; } }
                #endregion
                #region Associations
                public IOModuleChannelSetAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public IOModuleChannelSet() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// IOChannel is the first of four single-channel types; CommonIOChannel, BusIOChannel
            /// and IOModuleChannel follow. None derives from another, so each must be handled as
            /// its own type.
            /// </summary>
            public sealed class IOChannel : IHideObjectMethods
            {
                #region Properties
                public IOChannelProperty Property { get { return null; } }
                #endregion
                #region Associations
                public IOChannelAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public IOChannel() { }
                #endregion
                /// <summary>
                /// Calling GetType through the interface on an IOChannel yields typeof(IOChannel),
                /// never one of the other channel types.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CommonIOChannel pairs with CommonIOChannelSet above by name only. No member here
            /// refers to that set type.
            /// </summary>
            public sealed class CommonIOChannel : IHideObjectMethods
            {
                #region Properties
                public CommonIOChannelProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CommonIOChannelAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CommonIOChannel() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// BusIOChannel's two getters return null like those of the other channel types, so it
            /// carries no bus-specific data at run time.
            /// </summary>
            public sealed class BusIOChannel : IHideObjectMethods
            {
                #region Properties
                public BusIOChannelProperty Property { get { return null; } }
                #endregion
                #region Associations
                public BusIOChannelAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public BusIOChannel() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// IOModuleChannel repeats the channel pattern with its own IOModuleChannelProperty and
            /// IOModuleChannelAssociation types.
            /// </summary>
            public sealed class IOModuleChannel : IHideObjectMethods
            {
                #region Properties
                public IOModuleChannelProperty Property { get { return null; } }
                #endregion
                #region Associations
                public IOModuleChannelAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public IOModuleChannel() { }
                #endregion
                /// <summary>
                /// This is the last of the channel types' GetType forwarders, with the same
                /// behavior as the rest: the sealed class name is returned.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PotentialProvider is declared next to Potential and Potential2 but holds no instance
            /// of either. Its Association getter returns null.
            /// </summary>
            public sealed class PotentialProvider : IHideObjectMethods
            {
                #region Properties
                public PotentialProviderProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PotentialProviderAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PotentialProvider() { }
                #endregion
                /// <summary>
                /// The result is typeof(PotentialProvider).
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Potential and Potential2 have identical shapes but are distinct types. A Potential2
            /// is not accepted where a Potential is expected, and PotentialProperty differs from
            /// Potential2Property.
            /// </summary>
            public sealed class Potential : IHideObjectMethods
            {
                #region Properties
                public PotentialProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PotentialAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public Potential() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Potential2 is used by its name as it stands. Its companion types append Property and
            /// Association after the digit, giving Potential2Property and Potential2Association.
            /// </summary>
            public sealed class Potential2 : IHideObjectMethods
            {
                #region Properties
                /// <summary>
                /// This getter's type is Potential2Property, not PotentialProperty. Overloads or
                /// extension methods on one of these types do not apply to the other.
                /// </summary>
                public Potential2Property Property { get { return null; } }
                #endregion
                #region Associations
                public Potential2Association Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public Potential2() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// HardwareFunctionality has the same two getters as the device types around it and no
            /// relation to them by inheritance.
            /// </summary>
            public sealed class HardwareFunctionality : IHideObjectMethods
            {
                #region Properties
                public HardwareFunctionalityProperty Property { get { return null; } }
                #endregion
                #region Associations
                public HardwareFunctionalityAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public HardwareFunctionality() { }
                #endregion
                /// <summary>
                /// Because this is an explicit interface implementation, code calling
                /// hardwareFunctionality.GetType() directly also reaches object.GetType, with the
                /// same result.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// AnalogIn begins the analog group of AnalogIn, AnalogInOut, AnalogOut and
            /// AnalogWaveformOut, each a separate sealed type.
            /// </summary>
            public sealed class AnalogIn : IHideObjectMethods
            {
                #region Properties
                public AnalogInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public AnalogInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public AnalogIn() { }
                #endregion
                /// <summary>
                /// Example: with IHideObjectMethods h = new AnalogIn(), h.GetType() ==
                /// typeof(AnalogIn) is true, and h.GetType() == typeof(AnalogOut) is false.
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// AnalogInOut is not a combination of AnalogIn and AnalogOut; it inherits from neither
            /// and has its own companion types.
            /// </summary>
            public sealed class AnalogInOut : IHideObjectMethods
            {
                #region Properties
                public AnalogInOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public AnalogInOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public AnalogInOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// AnalogOut's Property and Association getters return null, like those of its analog
            /// siblings.
            /// </summary>
            public sealed class AnalogOut : IHideObjectMethods
            {
                #region Properties
                public AnalogOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public AnalogOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public AnalogOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// AnalogWaveformOut is independent of DigitalWaveformOut below despite the shared
            /// suffix.
            /// </summary>
            public sealed class AnalogWaveformOut : IHideObjectMethods
            {
                #region Properties
                public AnalogWaveformOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public AnalogWaveformOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public AnalogWaveformOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// BatterySimulation follows the standard Property and Association pattern with no
            /// state of its own.
            /// </summary>
            public sealed class BatterySimulation : IHideObjectMethods
            {
                #region Properties
                public BatterySimulationProperty Property { get { return null; } }
                #endregion
                #region Associations
                public BatterySimulationAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                /// <summary>
                /// A new BatterySimulation() runs an empty body, so constructing many instances
                /// costs only the allocation.
                /// </summary>
                public BatterySimulation() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }

            /// <summary>
            /// BoardProtection's Association getter returns null, so it holds no link to any board
            /// type in this class.
            /// </summary>
            public sealed class BoardProtection : IHideObjectMethods
            {
                #region Properties
                public BoardProtectionProperty Property { get { return null; } }
                #endregion
                #region Associations
                public BoardProtectionAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public BoardProtection() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CamIn, CrankCam and CrankIn are three unrelated sealed types whose names differ in
            /// word order. Each needs matching companion type names.
            /// </summary>
            public sealed class CamIn : IHideObjectMethods
            {
                #region Properties
                public CamInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CamInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CamIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CrankCam has its own CrankCamProperty and CrankCamAssociation. It shares nothing
            /// with CamIn or CrankIn at run time.
            /// </summary>
            public sealed class CrankCam : IHideObjectMethods
            {
                #region Properties
                public CrankCamProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CrankCamAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CrankCam() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CrankIn's getters return null.
            /// </summary>
            public sealed class CrankIn : IHideObjectMethods
            {
                #region Properties
                public CrankInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CrankInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CrankIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// EngineAngularPulseOut is separate from PulseOut further down and from the other
            /// output types; it does not derive from them.
            /// </summary>
            public sealed class EngineAngularPulseOut : IHideObjectMethods
            {
                #region Properties
                public EngineAngularPulseOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public EngineAngularPulseOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public EngineAngularPulseOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// DigitalOut starts the digital group: DigitalOut, DigitalWaveformOut, DigitalWordIn,
            /// DigitalWordOut and DigitalPulseIn, each with its own companion types.
            /// </summary>
            public sealed class DigitalOut : IHideObjectMethods
            {
                #region Properties
                public DigitalOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public DigitalOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public DigitalOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// DigitalWaveformOut repeats the pattern without inheriting from DigitalOut.
            /// </summary>
            public sealed class DigitalWaveformOut : IHideObjectMethods
            {
                #region Properties
                public DigitalWaveformOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public DigitalWaveformOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public DigitalWaveformOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// DigitalWordIn and DigitalWordOut below are a name pair only. Neither type references
            /// the other.
            /// </summary>
            public sealed class DigitalWordIn : IHideObjectMethods
            {
                #region Properties
                public DigitalWordInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public DigitalWordInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public DigitalWordIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// DigitalWordOut's getters are typed DigitalWordOutProperty and
            /// DigitalWordOutAssociation and return null.
            /// </summary>
            public sealed class DigitalWordOut : IHideObjectMethods
            {
                #region Properties
                public DigitalWordOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public DigitalWordOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public DigitalWordOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// DigitalPulseIn is distinct from PulseIn further down, so an instance of one fails an
            /// is-test for the other.
            /// </summary>
            public sealed class DigitalPulseIn : IHideObjectMethods
            {
                #region Properties
                public DigitalPulseInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public DigitalPulseInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public DigitalPulseIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// ElectricalRanges has the same member set as the device types, with null-returning
            /// getters and no fields.
            /// </summary>
            public sealed class ElectricalRanges : IHideObjectMethods
            {
                #region Properties
                public ElectricalRangesProperty Property { get { return null; } }
                #endregion
                #region Associations
                public ElectricalRangesAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public ElectricalRanges() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// EncoderOut repeats the pattern with EncoderOutProperty and EncoderOutAssociation.
            /// </summary>
            public sealed class EncoderOut : IHideObjectMethods
            {
                #region Properties
                public EncoderOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public EncoderOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public EncoderOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Fru is used by its name as it stands. Its companion types are FruProperty and
            /// FruAssociation.
            /// </summary>
            public sealed class Fru : IHideObjectMethods
            {
                #region Properties
                public FruProperty Property { get { return null; } }
                #endregion
                #region Associations
                public FruAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public Fru() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// InjectionIgnitionIn is one input type, separate from the output types IgnitionOut
            /// and InjectionOut that follow.
            /// </summary>
            public sealed class InjectionIgnitionIn : IHideObjectMethods
            {
                #region Properties
                public InjectionIgnitionInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public InjectionIgnitionInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public InjectionIgnitionIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// IgnitionOut and InjectionOut share no base class, so code handling both needs
            /// separate branches or the shared interface.
            /// </summary>
            public sealed class IgnitionOut : IHideObjectMethods
            {
                #region Properties
                public IgnitionOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public IgnitionOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public IgnitionOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// InjectionOut's getters return null.
            /// </summary>
            public sealed class InjectionOut : IHideObjectMethods
            {
                #region Properties
                public InjectionOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public InjectionOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public InjectionOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// KnockIn and KnockSignalOut are a name pair only, with no member linking one to the
            /// other.
            /// </summary>
            public sealed class KnockIn : IHideObjectMethods
            {
                #region Properties
                public KnockInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public KnockInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public KnockIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// KnockSignalOut has its own KnockSignalOutProperty and KnockSignalOutAssociation
            /// types.
            /// </summary>
            public sealed class KnockSignalOut : IHideObjectMethods
            {
                #region Properties
                public KnockSignalOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public KnockSignalOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public KnockSignalOut() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// MeasurementPoint follows the same pattern and stores nothing per instance.
            /// </summary>
            public sealed class MeasurementPoint : IHideObjectMethods
            {
                #region Properties
                public MeasurementPointProperty Property { get { return null; } }
                #endregion
                #region Associations
                public MeasurementPointAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public MeasurementPoint() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Noise has the same two null-returning getters and no further members.
            /// </summary>
            public sealed class Noise : IHideObjectMethods
            {
                #region Properties
                public NoiseProperty Property { get { return null; } }
                #endregion
                #region Associations
                public NoiseAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public Noise() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// Potentiometer is unrelated to Potential and Potential2 above despite the shared name
            /// prefix.
            /// </summary>
            public sealed class Potentiometer : IHideObjectMethods
            {
                #region Properties
                public PotentiometerProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PotentiometerAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public Potentiometer() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PowerControl, PowerSwitchAnalogIn and CustomPowerControl are three independent
            /// sealed types. CustomPowerControl does not extend PowerControl.
            /// </summary>
            public sealed class PowerControl : IHideObjectMethods
            {
                #region Properties
                public PowerControlProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PowerControlAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PowerControl() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PowerSwitchAnalogIn is not an AnalogIn; the two types are unrelated, and each has
            /// its own companion types.
            /// </summary>
            public sealed class PowerSwitchAnalogIn : IHideObjectMethods
            {
                #region Properties
                public PowerSwitchAnalogInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PowerSwitchAnalogInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PowerSwitchAnalogIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// CustomPowerControl returns null from both getters, like PowerControl.
            /// </summary>
            public sealed class CustomPowerControl : IHideObjectMethods
            {
                #region Properties
                public CustomPowerControlProperty Property { get { return null; } }
                #endregion
                #region Associations
                public CustomPowerControlAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public CustomPowerControl() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            /// <summary>
            /// PulseIn and PulseOut close the list of device types with the full Property and
            /// Association pattern.
            /// </summary>
            public sealed class PulseIn : IHideObjectMethods
            {
                #region Properties
                public PulseInProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PulseInAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PulseIn() { }
                #endregion
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            public sealed class PulseOut : IHideObjectMethods
            {
                #region Properties
                public PulseOutProperty Property { get { return null; } }
                #endregion
                #region Associations
                public PulseOutAssociation Association { get { return null; } }
                #endregion
                #region Constructors and Destructors
                public PulseOut() { }
                #endregion
                /// <summary>
                /// The result is typeof(PulseOut).
                /// </summary>
                Type IHideObjectMethods.GetType() { return GetType(); }
            }
            
            public sealed partial class Rsim : IHideObjectMethods
            {
                #region Properties
                /// <summary>
                /// This declaration of Rsim gives only a Property getter, typed RsimProperty and
                /// returning null like the others. Unlike the classes above, it writes neither a
                /// constructor nor an explicit IHideObjectMethods.GetType here.
                /// </summary>
                public RsimProperty Property { get { return null; } }
                #endregion
            }
        }
    }
    #endregion Declaration
}
