/*
 * Squared distance between two Vec3 points, with no square root; for example, (0,0,0) to (1,2,2)
 * gives 9.
 */
namespace ni.utils.math
{
    public static class VectorMath
    {
        public static double distanceSqr(Vec3 a, Vec3 b)
        {
            double dx = a.getX() - b.getX();
            double dy = a.getY() - b.getY();
            double dz = a.getZ() - b.getZ();
            return dx * dx + dy * dy + dz * dz;
        }
    }
}
