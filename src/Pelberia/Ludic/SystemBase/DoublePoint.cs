/*
 * Holds a mutable pair of double coordinates behind get/set methods; the parameterless constructor
 * marks an unset point with -1, -1.
 */
namespace Pelberia.Ludic.SystemBase
{
    public class DoublePoint
    {
        //建立双精度点，以输出诸如地图坐标的高精度数据

        private double x;
        private double y;
        public void SetX(double i) { x = i; }
        public double GetX() { return x; }
        public void SetY(double i) { y = i; }
        public double GetY() { return y; }
        public DoublePoint() { x = -1; y = -1; }
        public DoublePoint(double dx, double dy) { x = dx; y = dy; }
    }
    
}
