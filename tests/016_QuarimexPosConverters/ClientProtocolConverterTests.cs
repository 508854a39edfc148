/*
 * Checks that every ClientProtocol value converts to both DTO enums and back, matching the first
 * by name and the second by number, and that an undefined value such as 99 throws
 * ArgumentException.
 */
using System;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain.BO;
using Xunit;

namespace Tests.Converters
{
    public class ClientProtocolConverterTests
    {
        [Fact]
        public void ConvertsEveryValueBetweenTheThreeCopies()
        {
            foreach (ClientProtocol value in Enum.GetValues(typeof(ClientProtocol)))
            {
                var posDto = value.ToDto();
                var apiDto = value.ToApiDto();

                Assert.Equal(value.ToString(), posDto.ToString());
                Assert.Equal((int)value, (int)apiDto);
                Assert.Equal(value, posDto.ToBo());
                Assert.Equal(value, apiDto.ToBo());
            }
        }

        [Fact]
        public void ValueMissingFromTargetThrows()
        {
            Assert.Throws<ArgumentException>(() => ((ClientProtocol)99).ToDto());
        }
    }
}
