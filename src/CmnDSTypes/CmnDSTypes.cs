// The namespace of the common torneTec types, which 067 imports under an alias (nsCommonDSTypes)
// and names no type of.
namespace CmnDSTypes
{
}
