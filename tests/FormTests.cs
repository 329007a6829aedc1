/*
 * Drives Form1 through its named child controls: Start shows a new form, Type fills the three text
 * boxes and the variation spinner, and Result reads the latitude, longitude and GDOP labels. Each
 * test disposes its form through using.
 */
using System.Windows.Forms;
using AerialTriangulation;
using Xunit;

public class FormTests
{
	private static Form1 Start()
	{
		Form1 form = new Form1();
		form.Show();
		return form;
	}

	private static void Type(Form1 form, string lat, string lon, string bearing, decimal magVar)
	{
		form.Controls["tbLat"].Text = lat;
		form.Controls["tbLon"].Text = lon;
		form.Controls["tbBearing"].Text = bearing;
		((NumericUpDown)form.Controls["nupMagvar"]).Value = magVar;
	}

	private static string[] Result(Form1 form)
	{
		return new[] { form.Controls["lblLat"].Text, form.Controls["lblLon"].Text, form.Controls["lblGDOP"].Text };
	}

	[Fact]
	public void StartAppliesTheResources()
	{
		using (Form1 form = Start())
		{
			Assert.Equal("Aerial Triangulation", form.Text);
			Assert.True(((TextBox)form.Controls["tbBearing"]).Multiline);
			Assert.Equal("N00:00.000", form.Controls["tbLat"].Text);
		}
	}

	[Fact]
	public void EscapeClearsTheInputs()
	{
		using (Form1 form = Start())
		{
			Type(form, "S10:00.000", "W020:00.000", "123", 5m);
			// Clicking the cancel button directly stands in for pressing Escape, and every input
			// must return to its starting text or zero.
			form.CancelButton.PerformClick();
			Assert.Equal("N00:00.000", form.Controls["tbLat"].Text);
			Assert.Equal("E000:00.000", form.Controls["tbLon"].Text);
			Assert.Equal("000", form.Controls["tbBearing"].Text);
			Assert.Equal(0m, ((NumericUpDown)form.Controls["nupMagvar"]).Value);
		}
	}

	// True bearings 90 from N10 E020 and 0 from N09 E021 cross at N10 E021; the two normals are
	// orthogonal unit vectors, so GDOP = sqrt(2).
	[Fact]
	public void TriangulateShowsTheFix()
	{
		using (Form1 form = Start())
		{
			// The magnetic bearings 085 and 355 plus an east variation of 5 give the true bearings
			// 90 and 0 of the comment above.
			Type(form, "N10:00.000\nN09:00.000", "E020:00.000\nE021:00.000", "085\n355", 5m);
			((Button)form.Controls["bTriangulate"]).PerformClick();
			Assert.Equal(new[] { "N10:00.000", "E021:00.000", "1.41" }, Result(form));

			// This is the same geometry mirrored into the southern and western hemispheres, with
			// zero variation so that the true bearings are typed directly.
			Type(form, "S10:00.000\nS09:00.000", "W020:00.000\nW021:00.000", "090\n000", 0m);
			((Button)form.Controls["bTriangulate"]).PerformClick();
			Assert.Equal(new[] { "S10:00.000", "W021:00.000", "1.41" }, Result(form));

			// With the bearing box emptied, the latitude and longitude boxes still hold two lines
			// each, so the counts disagree: Triangulate returns the message and the result labels
			// are blanked.
			form.Controls["tbBearing"].Text = "";
			Assert.Contains("Bearing boxes hold 2, 2 and 0 values", form.Triangulate());
			Assert.Equal(new[] { "", "", "" }, Result(form));
		}
	}
}
