using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelInMemory;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using Xunit;

namespace torneTec.Tests.K1
{
    public class DataKernelInMemoryTests
    {
        internal static string Garage => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "K1", "Data", "Garage.xml"));

        internal static Access CreateGarage()
        {
            return DataKernelInMemory.Create(new TextReader[] { new StringReader(Garage) });
        }

        internal static T Write<T>(Access access, Func<T> action)
        {
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            try
            {
                return action();
            }
            finally
            {
                access.TransactionAspect.EndWriteTransaction(t);
            }
        }

        [Fact]
        public void Create_GeneratesEntitiesWhosePropertiesAndRelationsAreKept()
        {
            Access access = CreateGarage();
            Assert.False(access.TransactionAspect.IsChanged);
            IDataAccessor<string> name = access.DataAspect.GetDataAccessor<string>("Name");
            IDataAccessor<int> age = access.DataAspect.GetDataAccessor<int>("Age");
            IRelationAccessor owns = access.DataAspect.GetRelationAccessor("Owns");
            IRelationAccessor ownedBy = access.DataAspect.GetRelationAccessor("OwnedBy");

            IObjectBase anna = null, car1 = null, car2 = null;
            Write(access, () =>
            {
                anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                car1 = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                car2 = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                Assert.True(name.SetValue(anna, "Anna").Succeeded);
                Assert.True(age.SetValue(anna, 41).Succeeded);
                Assert.True(owns.Add(new[] { car1, car2 }, anna, null).Succeeded);
                return 0;
            });

            Assert.Equal("Anna", name.GetValue(anna));
            Assert.Equal(41, age.GetValue(anna));
            Assert.Equal(new[] { car1, car2 }, owns.Children(anna).ToArray());
            Assert.Equal(new[] { anna }, ownedBy.Children(car2).ToArray());
            Assert.Equal(2, access.DataAspect.GetRelationAccessor("CarEntities").TopNodes.Count());
            Assert.True(access.TransactionAspect.IsChanged);
        }
    }
}
