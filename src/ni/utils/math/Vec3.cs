/*
 * A mutable double-precision 3D point, zero until set and read through getters.
 */
namespace ni.utils.math
{
    public class Vec3
    {
        private double x;
        private double y;
        private double z;

        public void set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double getX() => this.x;

        public double getY() => this.y;

        public double getZ() => this.z;
    }
}
