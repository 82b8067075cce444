/* Stand-in for the native A2L parser CmnDSA2LParser.dll: the records that it hands to the
 * wrapper (part 036) through its callbacks. Field order and packing mirror the Native classes of
 * torneTec.Common.A2LParserWrapper.Model; the sub-records behind the pointers are not filled. */
#ifndef CMNDSA2LPARSER_H
#define CMNDSA2LPARSER_H

#include <stdint.h>

#pragma pack(push, 8)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
} A2LProject;
#pragma pack(pop)

#pragma pack(push, 8)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
} A2LModule;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    int32_t Type;
    uint32_t Address;
    char *Deposit;
    double MaxDiff;
    char *Conversion;
    double LowerLimit;
    double UpperLimit;
    void *Byteorder;
    void *BitMask;
    void *FunctionList;
    void *Number;
    void *ExtendedLimits;
    void *ReadOnly;
    void *Format;
    void *PhysUnit;
    void *Blob;
    void *AxisDescr;
    int32_t GuardRails;
    void *DisplayIdentifier;
    void *MapList;
    void *MaxRefresh;
    void *DependentCharacteristic;
    void *RefMemorySegment;
    void *Annotation;
    void *ComparisonQuantity;
    void *VirtualCharacteristic;
    void *CalibrationAccess;
    void *MatrixDim;
    void *EcuAddressExtension;
    void *StepSize;
    void *SymbolLink;
    int32_t Discrete;
    void *Encoding;
    void *ModelLink;
    void *DepositObject;
    void *ConversionObject;
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
    char *TypeComment;
    char *AddressComment;
    char *DepositComment;
    char *MaxDiffComment;
    char *ConversionComment;
    char *LowerLimitComment;
    char *UpperLimitComment;
    char *GuardRailsComment;
    char *ReadOnlyComment;
    char *DiscreteComment;
} A2LCharacteristic;
#pragma pack(pop)

#pragma pack(push, 2)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    int32_t DataType;
    char *Conversion;
    uint16_t Resolution;
    double Accuracy;
    double LowerLimit;
    double UpperLimit;
    void *ByteOrder;
    void *MaxRefresh;
    void *Virt;
    void *FunctionList;
    void *ArraySize;
    void *ReadWrite;
    void *Format;
    void *PhysUnit;
    void *Blob;
    void *DisplayIdentifier;
    void *BitMask;
    void *ErrorMask;
    void *RefMemorySegment;
    void *Annotation;
    void *EcuAddress;
    void *EcuAddressExtension;
    void *BitOperation;
    void *MatrixDim;
    void *SymbolLink;
    int32_t Discrete;
    void *Layout;
    void *AddressType;
    void *ModelLink;
    void *ConversionObject;
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
    char *DataTypeComment;
    char *ConversionComment;
    char *ResolutionComment;
    char *AccuracyComment;
    char *LowerLimitComment;
    char *UpperLimitComment;
    char *ReadWriteComment;
    char *DiscreteComment;
} A2LMeasurement;
#pragma pack(pop)

#pragma pack(push, 2)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    uint32_t Address;
    char *InputQuantity;
    char *DepositRef;
    double MaxDiff;
    char *Conversion;
    uint16_t MaxAxisPoints;
    double LowerLimit;
    double UpperLimit;
    int32_t GuardRails;
    void *Deposit;
    void *ByteOrder;
    void *FunctionList;
    void *ReadOnly;
    void *Format;
    void *PhysUnit;
    void *Annotation;
    void *DisplayIdentifier;
    void *RefMemorySegment;
    void *ExtendedLimits;
    void *Blob;
    void *CalibrationAccess;
    void *EcuAddressExtension;
    void *StepSize;
    void *Monotony;
    void *SymbolLink;
    void *MaxRefresh;
    void *ModelLink;
    void *InputQuantityObject;
    void *DepositRefObject;
    void *ConversionObject;
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
    char *AddressComment;
    char *InputQuantityComment;
    char *DepositRefComment;
    char *MaxDiffComment;
    char *ConversionComment;
    char *MaxAxisPointsComment;
    char *LowerLimitComment;
    char *UpperLimitComment;
    char *GuardRailsComment;
    char *ReadOnlyComment;
} A2LAxisPts;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
    char *Name;
    char LongIdentifier[256];
    int32_t ConversType;
    char Format[256];
    char Unit[256];
    void *Formula;
    void *Coeffs;
    void *CoeffsLinear;
    void *CompuTabRef;
    char *StatusStringRef;
    void *RefUnit;
    char *BlockComment;
    char *NameComment;
    char *LongIdentifierComment;
    char *ConversTypeComment;
    char *FormatComment;
    char *UnitComment;
    char *StatusStringRefComment;
} A2LCompuMethod;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
    char *Name;
    void *FncValues;
    void *Identification;
    void *AxisPtsX;
    void *AxisPtsY;
    void *AxisPtsZ;
    void *AxisPts4;
    void *AxisPts5;
    void *NoAxisPtsX;
    void *NoAxisPtsY;
    void *NoAxisPtsZ;
    void *NoAxisPts4;
    void *NoAxisPts5;
    void *SrcAddrX;
    void *SrcAddrY;
    void *SrcAddrZ;
    void *SrcAddr4;
    void *SrcAddr5;
    void *RipAddrX;
    void *RipAddrY;
    void *RipAddrZ;
    void *RipAddr4;
    void *RipAddr5;
    void *RipAddrW;
    void *ShiftOpX;
    void *ShiftOpY;
    void *ShiftOpZ;
    void *ShiftOp4;
    void *ShiftOp5;
    void *DistOpX;
    void *DistOpY;
    void *DistOpZ;
    void *DistOp4;
    void *DistOp5;
    void *OffsetX;
    void *OffsetY;
    void *OffsetZ;
    void *Offset4;
    void *Offset5;
    void *FixNoAxisPtsX;
    void *FixNoAxisPtsY;
    void *FixNoAxisPtsZ;
    void *FixNoAxisPts4;
    void *FixNoAxisPts5;
    void *Reserved;
    void *AlignmentByte;
    void *AlignmentWord;
    void *AlignmentLong;
    void *AlignmentInt64;
    void *AlignmentFloat32Ieee;
    void *AlignmentFloat64Ieee;
    void *AxisRescaleX;
    void *AxisRescaleY;
    void *AxisRescaleZ;
    void *AxisRescale4;
    void *AxisRescale5;
    void *NoRescaleX;
    void *NoRescaleY;
    void *NoRescaleZ;
    void *NoRescale4;
    void *NoRescale5;
    int32_t StaticRecordLayout;
    int32_t StaticAddressOffsets;
    char *BlockComment;
    char *NameComment;
    char *StaticRecordLayoutComment;
    char *StaticAddressOffsetsComment;
} A2LRecordLayout;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
    uint32_t Address;
    char *BlockComment;
    char *AddressComment;
} A2LEcuAddress;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
    int32_t Line;
    uint16_t *Filename;
} A2LLineInfo;
#pragma pack(pop)

#endif
