/*
 * Fits the line y = m*x + b through two sample points and evaluates it, either directly or through
 * the * operator.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	internal struct LinearTransform
	{
		public static LinearTransform InitFromSamplePoints( double x0, double y0, double x1, double y1 )
		{
			LinearTransform t = new LinearTransform();
			// If x0 equals x1, m becomes infinite or NaN.
			t.m = ( y1 - y0 ) / ( x1 - x0 );
			t.b = y0 - t.m * x0;
			return t;
		}
		public double Transform( double x )
		{
			return m * x + b;
		}
		public static double operator* ( LinearTransform lt, double x )
		{
			return lt.Transform( x );
		}
		public double m;
		public double b;
	}
}
