/*
 * Mutable value type holding a pair of double X and Y coordinates.
 */
namespace CSharpFilters {
    public struct FloatPoint{
        public double X;
        public double Y;
    }
}
