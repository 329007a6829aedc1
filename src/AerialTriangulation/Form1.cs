/*
 * A Windows form that takes observer positions and bearings and shows where the bearings cross.
 * Each box holds one value per line. Each Triangulate call builds a fresh MclParse to read the
 * three boxes and a fresh NativeTriangulator to compute the fix. Both are disposed before the call
 * returns. Latitude and longitude results are formatted as hemisphere letter, degrees and minutes.
 * Any message Triangulate returns is shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AerialTriangulation
{
	public partial class Form1 : Form
	{
		private NativeTriangulator MAT;

		private Label label6;

		private TextBox lblLat;

		private TextBox lblLon;

		private TextBox lblGDOP;

		private MclParse MP;

		private Label label1;

		private Label label2;

		private Label label3;

		private Label label5;

		private Button bTriangulate;

		private Button bClear;

		private NumericUpDown nupMagvar;

		private TextBox tbLon;

		private TextBox tbLat;

		private TextBox tbBearing;

		private Container components;

		public Form1()
		{
			// If InitializeComponent throws, the partly built form is disposed before the
			// exception leaves the constructor.
			bool initialized = false;
			try
			{
				InitializeComponent();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Form1));
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			bTriangulate = new System.Windows.Forms.Button();
			bClear = new System.Windows.Forms.Button();
			label5 = new System.Windows.Forms.Label();
			tbLon = new System.Windows.Forms.TextBox();
			tbLat = new System.Windows.Forms.TextBox();
			tbBearing = new System.Windows.Forms.TextBox();
			nupMagvar = new System.Windows.Forms.NumericUpDown();
			label6 = new System.Windows.Forms.Label();
			lblLat = new System.Windows.Forms.TextBox();
			lblLon = new System.Windows.Forms.TextBox();
			lblGDOP = new System.Windows.Forms.TextBox();
			((ISupportInitialize)nupMagvar).BeginInit();
			SuspendLayout();
			componentResourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			componentResourceManager.ApplyResources(label2, "label2");
			label2.Name = "label2";
			componentResourceManager.ApplyResources(label3, "label3");
			label3.Name = "label3";
			bTriangulate.Cursor = Cursors.Hand;
			componentResourceManager.ApplyResources(bTriangulate, "bTriangulate");
			bTriangulate.Name = "bTriangulate";
			bTriangulate.UseVisualStyleBackColor = true;
			bTriangulate.Click += new System.EventHandler(bTriangulate_Click);
			bClear.Cursor = Cursors.Hand;
			bClear.DialogResult = DialogResult.Cancel;
			componentResourceManager.ApplyResources(bClear, "bClear");
			bClear.Name = "bClear";
			bClear.UseVisualStyleBackColor = true;
			bClear.Click += new System.EventHandler(bClear_Click);
			componentResourceManager.ApplyResources(label5, "label5");
			label5.Name = "label5";
			tbLon.AcceptsReturn = true;
			componentResourceManager.ApplyResources(tbLon, "tbLon");
			tbLon.Name = "tbLon";
			tbLat.AcceptsReturn = true;
			componentResourceManager.ApplyResources(tbLat, "tbLat");
			tbLat.Name = "tbLat";
			tbBearing.AcceptsReturn = true;
			componentResourceManager.ApplyResources(tbBearing, "tbBearing");
			tbBearing.Name = "tbBearing";
			nupMagvar.Cursor = Cursors.Default;
			nupMagvar.DecimalPlaces = 1;
			nupMagvar.Increment = new decimal(new int[4] { 1, 0, 0, 65536 });
			componentResourceManager.ApplyResources(nupMagvar, "nupMagvar");
			nupMagvar.Maximum = new decimal(new int[4] { 20, 0, 0, 0 });
			nupMagvar.Minimum = new decimal(new int[4] { 20, 0, 0, int.MinValue });
			nupMagvar.Name = "nupMagvar";
			componentResourceManager.ApplyResources(label6, "label6");
			label6.Name = "label6";
			lblLat.BackColor = SystemColors.ControlLightLight;
			componentResourceManager.ApplyResources(lblLat, "lblLat");
			lblLat.Name = "lblLat";
			lblLat.ReadOnly = true;
			lblLon.BackColor = SystemColors.ControlLightLight;
			componentResourceManager.ApplyResources(lblLon, "lblLon");
			lblLon.Name = "lblLon";
			lblLon.ReadOnly = true;
			lblGDOP.BackColor = SystemColors.ControlLightLight;
			componentResourceManager.ApplyResources(lblGDOP, "lblGDOP");
			lblGDOP.Name = "lblGDOP";
			lblGDOP.ReadOnly = true;
			AcceptButton = bTriangulate;
			componentResourceManager.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = bClear;
			Controls.Add(lblGDOP);
			Controls.Add(lblLon);
			Controls.Add(lblLat);
			Controls.Add(label6);
			Controls.Add(nupMagvar);
			Controls.Add(tbBearing);
			Controls.Add(tbLat);
			Controls.Add(tbLon);
			Controls.Add(label5);
			Controls.Add(bClear);
			Controls.Add(bTriangulate);
			Controls.Add(label3);
			Controls.Add(label2);
			Controls.Add(label1);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			MaximizeBox = false;
			Name = "Form1";
			Load += new System.EventHandler(Form1_Load);
			((ISupportInitialize)nupMagvar).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
		}

		private void bClear_Click(object sender, System.EventArgs e)
		{
			// Resets the inputs to zero values, in the same layout that FormatDegrees writes.
			tbLat.Text = "N00:00.000";
			tbLon.Text = "E000:00.000";
			tbBearing.Text = "000";
			nupMagvar.Value = 0m;
		}

		private void bTriangulate_Click(object sender, System.EventArgs e)
		{
			string message = Triangulate();
			if (message != null)
			{
				MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Reads the boxes, triangulates and shows the fix. Returns what is wrong instead when the
		/// boxes cannot be used or there is no fix; the result boxes then stay empty.
		/// </summary>
		internal unsafe string Triangulate()
		{
			// The outputs are cleared first, so every early return leaves them empty.
			lblLat.Text = lblLon.Text = lblGDOP.Text = "";
			MP = new MclParse();
			MAT = new NativeTriangulator();
			try
			{
				double[] lat = ReadBox(tbLat, "Latitude", 'N', 'S');
				double[] lon = ReadBox(tbLon, "Longitude", 'E', 'W');
				double[] bearing = ReadBox(tbBearing, "Bearing", '\0', '\0');
				int n = lat.Length;
				// The three arrays are handed over together under one count, so they must be the
				// same length.
				if (lon.Length != n || bearing.Length != n)
				{
					return string.Format("The Latitude, Longitude and Bearing boxes hold {0}, {1} and {2} values: they must hold the same number.", n, lon.Length, bearing.Length);
				}
				if (n < 2)
				{
					return "At least two positions and bearings are needed.";
				}
				// Altitudes are not read from the form and stay zero.
				double[] alt = new double[n];
				fixed (double* pLat = lat, pLon = lon, pAlt = alt, pBearing = bearing)
				{
					// The count is set first, then the arrays are passed while `fixed` keeps them
					// pinned.
					MAT.setNOM(n);
					MAT.setPos_in(pLat, pLon, pAlt);
					MAT.setBearings(pBearing);
				}
				MAT.setMagVar((double)nupMagvar.Value);
				MAT.triangulate();
				double fixLat;
				double fixLon;
				double fixAlt;
				MAT.getPos_out(&fixLat, &fixLon, &fixAlt);
				// A NaN latitude is taken to mean there is no fix.
				if (double.IsNaN(fixLat))
				{
					return "The bearings do not cross: there is no fix.";
				}
				lblLat.Text = FormatDegrees(fixLat, 'N', 'S', 2);
				lblLon.Text = FormatDegrees(fixLon, 'E', 'W', 3);
				lblGDOP.Text = MAT.getGdop().ToString("0.00", CultureInfo.InvariantCulture);
				return null;
			}
			catch (FormatException ex)
			{
				// Only parse errors from ReadBox become a message; other exceptions propagate.
				return ex.Message;
			}
			finally
			{
				// This runs on every return path, including the early ones.
				MP.Dispose();
				MAT.Dispose();
			}
		}

		private double[] ReadBox(TextBox box, string name, char positive, char negative)
		{
			int n = MP.read(box.Text, positive, negative);
			if (n < 0)
			{
				throw new FormatException(string.Format("The {0} box: line {1} cannot be read.", name, -n));
			}
			return MP.getValues();
		}

		/// <summary>
		/// H00:00.000, rounded to 0.001 minute before degrees and minutes are split.
		/// </summary>
		private static string FormatDegrees(double value, char positive, char negative, int digits)
		{
			// Rounding to thousandths of a minute before the split keeps minutes below 60. For
			// example, -12.5 gives 750000, which is 12 degrees and 30.000 minutes, so the result
			// is "S12:30.000" with 2 digits.
			long thousandths = (long)Math.Round(Math.Abs(value) * 60000.0);
			return string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2:00.000}", (value < 0.0) ? negative : positive, (thousandths / 60000).ToString(new string('0', digits)), thousandths % 60000 / 1000.0);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
