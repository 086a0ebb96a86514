/*
 * Applies a grayscale pixel shader to WPF visuals, with compiled shader bytecode taken from an
 * embedded resource and written to an "Effect" folder under the app directory. The shader is then
 * loaded from that file by absolute URI. Three dependency properties feed the shader: Input as
 * sampler 0, DesaturationFactor as constant register 0 and FilterColor as constant register 1. The
 * constructor assigns the shader before pushing the initial property values to it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ValdeFen.Effect
{
    [Serializable]
	public class GrayscaleEffect : ShaderEffect
	{
		private PixelShader pixelShader;

		#region Constructors

        public GrayscaleEffect()
		{
            String dirPath = App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA + "Grayscale2.ps";
			// The resource is extracted only when the file is missing, so an existing
			// Grayscale2.ps on disk is loaded as it is.
			if (!System.IO.File.Exists(dirPath))
			{
				if (!System.IO.Directory.Exists(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA))
				{
					System.IO.Directory.CreateDirectory(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA);
				}
				using (System.IO.Stream stream = new System.IO.MemoryStream(ValdeFen.Properties.Resources.Grayscale2))
				{
                    if (stream != null)
                    {
                        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                        System.IO.FileStream fileStream = new System.IO.FileStream(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA + "Grayscale2.ps", System.IO.FileMode.Create);
                        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fileStream);
                        // The buffer is sized to the full resource, so the single Read copies all
                        // of it to the new file.
                        byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        writer.Write(data);
                        reader.Close();
                        writer.Close();
                        stream.Close();
                    }
				}
			}

            // UriKind.Absolute makes this constructor throw if dirPath is not a rooted path.
            Uri shader = new Uri(dirPath, UriKind.Absolute);
            this.pixelShader = new PixelShader() { UriSource = shader };

			this.PixelShader = this.pixelShader;

			// These calls send the current values, which are still the defaults here, to the
			// shader. Without them, the shader would not get values that were never changed.
			this.UpdateShaderValue(InputProperty);
            this.UpdateShaderValue(DesaturationFactorProperty);
		}

		#endregion
		#region Dependency Properties

        public static readonly DependencyProperty InputProperty =
           RegisterPixelShaderSamplerProperty("Input", typeof(GrayscaleEffect), 0);

        public System.Windows.Media.Brush Input
        {
            get { return ((System.Windows.Media.Brush)(this.GetValue(InputProperty))); }
            set { this.SetValue(InputProperty, value); }
        }

        /// <summary>
        /// Defaults to opaque white and is passed to the shader in constant register 1.
        /// </summary>
        public static readonly DependencyProperty FilterColorProperty =
            DependencyProperty.Register(
                "FilterColor",
                typeof(System.Windows.Media.Color),
                typeof(GrayscaleEffect),
                new UIPropertyMetadata(
                    System.Windows.Media.Color.FromArgb(255, 255, 255, 255),
                    PixelShaderConstantCallback(1)));

        public System.Windows.Media.Color FilterColor
        {
            get
            {
                System.Windows.Media.Color value = (System.Windows.Media.Color)this.GetValue(FilterColorProperty);
                return value;
            }
            set { this.SetValue(FilterColorProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 and is passed in constant register 0. Values set on it pass through the
        /// coercion below first.
        /// </summary>
        public static readonly DependencyProperty DesaturationFactorProperty =
            DependencyProperty.Register(
                "DesaturationFactor",
                typeof(double),
                typeof(GrayscaleEffect),
                new UIPropertyMetadata(
                    (double)0,
                    PixelShaderConstantCallback(0),
                    new CoerceValueCallback(CoerceDesaturationFactor)));
		
        public double DesaturationFactor
		{
            get { return (double)this.GetValue(DesaturationFactorProperty); }
            set { this.SetValue(DesaturationFactorProperty, value); }
		}
		
        /// <summary>
        /// Rejects values outside -1 to 2 by returning the current factor. For example, setting 3
        /// while the factor is 0.5 leaves it at 0.5. The bounds -1 and 2 are themselves accepted.
        /// </summary>
        private static object CoerceDesaturationFactor(DependencyObject d, object value)
		{
            GrayscaleEffect effect = (GrayscaleEffect)d;
			double newFactor = (double)value;

			if (newFactor < -1 || newFactor > 2)
				return effect.DesaturationFactor;
			else
				return newFactor;
		}

		#endregion
	}
}
