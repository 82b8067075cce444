// The parts import this namespace and the two below, but use none of their types: the read
// sets they use (IReadSet, Set, OneValueSet, TransactionedSet) stand in the interfaces and
// in Containers. The declarations give the imports something to name.
namespace torneTec.Common.Foundation.BasicDataStructures.ReadSet
{
}

namespace torneTec.Common.Foundation.BasicDataStructures.Containers.Auxiliary
{
}

namespace torneTec.Common.Foundation.BasicDataStructures.Containers.SetDecorators
{
}
