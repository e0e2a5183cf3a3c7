/*
 * Checks that HslDesignListData equality compares keyword arrays element by element and in order.
 */
using HslAppModule;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HslAppModule.Tests
{
    public class DesignListTests
    {
        private static HslDesignListData Entry(params string[] keywords) => new HslDesignListData
        {
            m_ImagePath = "a.png",
            m_FilePath = "/designs/a.hpt",
            m_FileName = "a.hpt",
            m_Keywords = keywords,
        };

        [Fact]
        public void EqualsComparesKeywordsInOrder()
        {
            Assert.True(Entry("blue", "wide").Equals(Entry("blue", "wide")));
            Assert.False(Entry("blue", "wide").Equals(Entry("wide", "blue")));
            // Entry(null) passes a null keyword array, not an array holding null. Two null arrays
            // compare equal, while null against a filled array does not.
            Assert.True(Entry(null).Equals(Entry(null)));
            Assert.False(Entry("blue").Equals(Entry(null)));
        }
    }
}
