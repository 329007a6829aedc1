using System;
using Xunit;

public class NativeTriangulatorTests
{
	private static unsafe double[] Fix(double[] lat, double[] lon, double[] alt, double[] bearing, double magVar)
	{
		using (NativeTriangulator triangulator = new NativeTriangulator())
		{
			fixed (double* pLat = lat, pLon = lon, pAlt = alt, pBearing = bearing)
			{
				triangulator.setNOM(lat.Length);
				triangulator.setPos_in(pLat, pLon, pAlt);
				triangulator.setBearings(pBearing);
			}
			triangulator.setMagVar(magVar);
			triangulator.triangulate();
			double fixLat;
			double fixLon;
			double fixAlt;
			triangulator.getPos_out(&fixLat, &fixLon, &fixAlt);
			return new[] { fixLat, fixLon, fixAlt, triangulator.getGdop() };
		}
	}

	// Mean latitude 60, so a degree of longitude is half a degree of latitude. True bearings 45 from
	// N58.5 E7 and 135 from N61 E8 cross at N60 E10; 270 from N60.5 E14 runs half a degree north.
	// With u, v the fix's offsets from N60 E10 the squared distances sum to u² + v² + (v - 0.5)²:
	// least at u = 0, v = 0.25. The normal matrix is diag(1, 2), so GDOP = sqrt(1 + 1/2).
	[Fact]
	public void LeastSquaresFixAppliesTheVariation()
	{
		double[] fix = Fix(new[] { 58.5, 61.0, 60.5 }, new[] { 7.0, 8.0, 14.0 }, new[] { 100.0, 200.0, 600.0 }, new[] { 55.0, 145.0, 280.0 }, -10.0);
		Assert.Equal(60.25, fix[0], 9);
		Assert.Equal(10.0, fix[1], 9);
		Assert.Equal(300.0, fix[2], 9);
		Assert.Equal(Math.Sqrt(1.5), fix[3], 9);
	}

	[Fact]
	public void ParallelBearingsGiveNoFix()
	{
		double[] fix = Fix(new[] { 10.0, 9.0 }, new[] { 20.0, 21.0 }, new double[2], new[] { 0.0, 180.0 }, 0.0);
		Assert.True(double.IsNaN(fix[0]));
		Assert.True(double.IsPositiveInfinity(fix[3]));
	}
}
