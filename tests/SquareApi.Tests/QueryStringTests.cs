namespace SquareApi.Tests
{
    using System.Collections.Generic;
    using evlaVo.Messenger.SquareApi.Util;
    using Xunit;

    public class QueryStringTests
    {
        [Fact]
        public void ListValueRepeatsItsKeyAndValuesAreUrlEncoded()
        {
            var query = new Dictionary<string, object> { { "ids", new List<long> { 1, 2 } }, { "q", "a b&c" } };

            Assert.Equal("ids=1&ids=2&q=a+b%26c", QueryString.Get(query));
        }
    }
}
