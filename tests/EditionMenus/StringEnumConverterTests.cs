using PenTouchCommon;
using Xunit;

namespace Tests.EditionMenus
{
    public class StringEnumConverterTests
    {
        static StringEnumConverter EraserCodes()
        {
            var rt = new StringEnumConverter();
            rt.add("0.5", (int)enumEraserThickness.HALF);
            rt.add("1", (int)enumEraserThickness.NORMAL);
            rt.add("1.5", (int)enumEraserThickness.DOUBLE);
            rt.add("2", (int)enumEraserThickness.SELECT);
            rt.add("3", (int)enumEraserThickness.OBJECT);
            return rt;
        }

        [Fact]
        public void EraseTypeCodesSelectTheirEraser()
        {
            var rt = EraserCodes();
            Assert.Equal(enumEraserThickness.HALF, rt.Convert("0.5"));
            Assert.Equal(enumEraserThickness.DOUBLE, rt.Convert("1.5"));
            Assert.Equal(enumEraserThickness.OBJECT, rt.Convert("3"));
        }

        [Theory]
        [InlineData("9")]
        [InlineData("")]
        [InlineData(null)]
        public void UnknownCodeIsNoEraser(string code)
        {
            Assert.False(System.Enum.IsDefined(typeof(enumEraserThickness), EraserCodes().Convert(code)));
        }
    }
}
