/*
 * Defines a trigger configuration type with two internal methods that take a native pointer; both
 * methods have empty bodies.
 */
namespace DsDTADotNetWrapper
{
	public class DsCDTADNTriggerConfiguration
	{
		internal unsafe void copyFromDtaObj(IDsCDTATriggerConfiguration* DTATriggerConfiguration)
		{
		}

		internal unsafe void transferContent2DtaObj(IDsCDTATriggerConfiguration* pDTATriggerConfiguration)
		{
		}
	}
}
