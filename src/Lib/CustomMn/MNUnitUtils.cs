/*
 * Converts feet to millimetres at 304.8 mm per foot; 2 ft gives 609.6 mm.
 */
namespace QuateVik.Lib.CustomMn
{
    public static class MNUnitUtils
    {
        public static double FeetToMm(double feet)
        {
            return feet * 304.8;
        }
    }
}
