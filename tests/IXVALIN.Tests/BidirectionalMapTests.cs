/*
 * Checks that the two-way map keeps both directions intact when asked to remove a mismatched pair
 * or to give a key a value that another key already holds.
 */
using System;
using System.Collections.Generic;
using IXVALIN.Utils;
using Xunit;

namespace IXVALIN.Tests
{
    public class BidirectionalMapTests
    {
        [Fact]
        public void PairThatDoesNotMatchIsNotRemovedAndValueOfAnotherKeyIsNotTaken()
        {
            var map = new BidirectionalMap<int, string> { { 0, "1.1" }, { 1, "2.2" } };

            Assert.False(map.Remove(new KeyValuePair<int, string>(0, "2.2")));
            Assert.Throws<ArgumentException>(() => map[0] = "2.2");

            Assert.Equal("1.1", map.GetByKey(0));
            Assert.Equal(0, map.GetByValue("1.1"));
            Assert.Equal(1, map.GetByValue("2.2"));
        }
    }
}
