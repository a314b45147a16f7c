using System.Reflection;
using VelleNor;
using Xunit;

// DataStorage is a singleton: the tests run one at a time, each on a new store.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelleNor.Tests
{
    internal static class Store
    {
        /// <summary>
        /// Drops the singleton so that GetInstance makes a new, empty store.
        /// </summary>
        public static DataStorage Fresh()
        {
            typeof(DataStorage).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return DataStorage.GetInstance();
        }
    }
}
