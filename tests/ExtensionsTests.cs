/*
 * Checks the small extension helpers by their outcomes. Row versions round-trip between long and
 * bytes and add up when aggregated, and etags depend only on content. The null-tolerant helpers
 * return a fallback for a null receiver or a throwing function, while the guards throw the
 * expected exception types.
 */
using System;
using System.Data;
using System.Linq;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
using Xunit;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void RowVersionsRoundTripAndSum()
        {
            Assert.Equal(123456789L, 123456789L.ToBinary().ToLong());
            // Each long becomes a byte array, and aggregating adds them back: 1 + 2 + 3 = 6. An
            // empty set sums to 0.
            Assert.Equal(6L, new[] { 1L, 2L, 3L }.Select(v => v.ToBinary().ToArray()).CreateAggregateRowVersion());
            Assert.Equal(0L, new byte[0][].CreateAggregateRowVersion());
        }

        [Fact]
        public void EtagFollowsContent()
        {
            // Two separate anonymous objects with equal values give the same etag, so it follows
            // content, not identity.
            Assert.Equal(new { A = 1 }.GenerateEtag(), new { A = 1 }.GenerateEtag());
            Assert.NotEqual(new { A = 1 }.GenerateEtag(), new { A = 2 }.GenerateEtag());
        }

        [Fact]
        public void FunctionalExtensionsHandleNullAndFailure()
        {
            string none = null;
            var ran = 0;

            Assert.Equal("a", "a".Do(s => ran++));
            // Do runs the action and returns the receiver, but skips a null receiver and returns
            // null when the action throws. ran is counted by the first call only, hence 1.
            Assert.Null(none.Do(s => ran++));
            Assert.Null("a".Do(s => { throw new Exception(); }));
            Assert.Equal(1, ran);

            Assert.Equal(1, "a".Maybe(s => s.Length, -1));
            Assert.Equal(-1, none.Maybe(s => s.Length, -1));
            Assert.Equal(-1, none.Maybe(s => s.Length, () => -1));

            // When keeps the value if the predicate holds and gives the default otherwise; Unless
            // does the reverse.
            Assert.Equal("a", "a".When(s => s == "a", "d"));
            Assert.Equal("d", "b".When(s => s == "a", "d"));
            Assert.Equal("d", "a".Unless(s => s == "a", "d"));
            Assert.Equal("b", "b".Unless(s => s == "a", "d"));

            // Call still invokes the function on a null receiver. When the function throws, as
            // s.Length does on null, the result is default: 0 for int and null for a reference
            // type.
            Assert.True(none.Call(s => s == null));
            Assert.Equal(0, none.Call(s => s.Length));
            Assert.Null("a".Call(s => { throw new Exception(); }));

            Assert.Empty(((int[])null).GetValueOrEmpty());
            var values = new[] { 1 };
            // A non-null array comes back as the same instance, not a copy.
            Assert.Same(values, values.GetValueOrEmpty());
        }

        [Fact]
        public void NullGuardsThrow()
        {
            string none = null;

            Assert.Equal("a", "a".EnsureNotNull());
            Assert.Throws<NoNullAllowedException>(() => none.EnsureNotNull("missing"));
            // The name given to EnsureArgumentNotNull becomes the exception's ParamName.
            Assert.Equal("name", Assert.Throws<ArgumentNullException>(() => none.EnsureArgumentNotNull("name")).ParamName);
        }
    }
}
