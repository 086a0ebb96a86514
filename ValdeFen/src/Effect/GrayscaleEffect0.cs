/*
 * A WPF shader effect that loads its pixel shader from a Grayscale.ps file on disk, writing that
 * file first from an embedded resource byte array when it does not exist. The constructor builds
 * the path, creates the Effect directory if needed, copies the resource bytes into the file, then
 * points a PixelShader at the file through an absolute URI. FilterColor is tied to shader constant
 * register 0 and defaults to opaque white.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ValdeFen.Properties;
using System;
using System.IO;

namespace ValdeFen.Effect {

    [Serializable]
    public class GrayscaleEffect0 : ShaderEffect {
        /// <summary>
        /// Input is bound to sampler register 0 of the shader.
        /// </summary>
        public static readonly DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(GrayscaleEffect0), 0);

        public static readonly DependencyProperty FilterColorProperty =
             DependencyProperty.Register("FilterColor", typeof(System.Windows.Media.Color), typeof(GrayscaleEffect0),
                new UIPropertyMetadata(System.Windows.Media.Color.FromArgb(255, 255, 255, 255), PixelShaderConstantCallback(0)));

        PixelShader pixelShader;

        public GrayscaleEffect0() {
            // The file is written only when it is missing, so a file already at this path is used
            // as it is, even if its bytes differ from the resource.
            string path = App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA + "Grayscale.ps";
            if (!File.Exists(path)) {
                if (!Directory.Exists(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA)) {
                    Directory.CreateDirectory(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA);
                }
                Stream stream = new MemoryStream(Resources.Grayscale2);
                try {
                    if (stream != null) {
                        BinaryReader reader = new BinaryReader(stream);
                        FileStream fs = new FileStream(App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA + "Grayscale.ps", FileMode.Create);
                        BinaryWriter writer = new BinaryWriter(fs);
                        //이미지의 총 바이트 수만큼
                        var image = new Byte[stream.Length];
                        //바이트 스트리밍
                        stream.Read(image, 0, (int)image.Length);
                        //파일에 쓰기
                        writer.Write(image);
                        //리더, 라이터, 스트림종료
                        reader.Close();
                        writer.Close();
                        stream.Close();
                    }
                } finally {
                    if (stream != null) ((IDisposable)stream).Dispose();
                }
            }
            
            // UriKind.Absolute needs the directory constant to produce a rooted path; otherwise
            // the Uri constructor throws.
            Uri pathUri = new Uri(path, UriKind.Absolute);
            pixelShader = new PixelShader { UriSource = pathUri };
            this.PixelShader = pixelShader;
            // Pushes the current Input value into the shader's sampler once the shader is
            // assigned.
            UpdateShaderValue(InputProperty);
        }

        public Brush Input {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public System.Windows.Media.Color FilterColor {
            get {
                System.Windows.Media.Color color = (System.Windows.Media.Color)GetValue(FilterColorProperty);
                return color;
            }
            set { SetValue(FilterColorProperty, value); }
        }
    }
}
