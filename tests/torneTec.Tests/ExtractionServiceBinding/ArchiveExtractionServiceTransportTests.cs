using System.ServiceModel.Channels;
using torneTec.SessionManager.ServiceProxies;
using torneTec.SessionManagerInterfaces.ServiceContracts;
using torneTec.Tests.SqliteDataKernel;
using TorneTec.Hbc.Data;
using Xunit;
using ORM = torneTec.Common.DataFramework.DataKernelORM.DataKernelORM;

namespace torneTec.Tests.ExtractionServiceBinding
{
    /// <summary>
    /// Part 080: the extraction service's binding under Mono. A client that has opened it leaves no
    /// ambient transaction on its thread, which a SQLite kernel opened later would enlist in.
    /// </summary>
    [Collection("Data kernels")]
    public class ArchiveExtractionServiceTransportTests
    {
        [Fact]
        public void ClientFactoryOpened_AKernelOpensAfterOnTheSameThread()
        {
            Binding binding = ArchiveExtractionServiceTransport.CreateBinding(ArchiveExtractionServiceTransport.GetAddress(ArchiveExtractionServiceProxy.ServiceName + "CI"));
            IChannelFactory<IDuplexSessionChannel> factory = binding.BuildChannelFactory<IDuplexSessionChannel>();
            factory.Open();
            factory.Abort();

            Access access = ORM.Create(DataKernelORMTests.Model());
            DataKernelORMTests.Close(access);
        }
    }
}
