/*
 * Draws a captcha bitmap with 12 random silver lines, the code's characters spread across the
 * width at small random heights, 40 grey noise pixels and a grey border. Image is not disposed
 * here.
 */
using System;
using System.Drawing;

namespace Business
{
    /// <summary>The captcha picture: the code's characters on a noisy background.</summary>
    public class VerifyImage
    {
        public Bitmap Image { get; }

        public VerifyImage(string code, int width, int height)
        {
            var rnd = new Random();
            Image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(Image))
            using (var font = new Font(FontFamily.GenericSansSerif, height * 0.7f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                for (int i = 0; i < 12; i++) g.DrawLine(Pens.Silver, rnd.Next(width), rnd.Next(height), rnd.Next(width), rnd.Next(height));
                // Each character gets an equal slot of the width less 2 pixels on each side: 4
                // characters in 100 pixels give step 24 and x positions 2, 26, 50 and 74. Math.Max
                // stops an empty code from dividing by zero.
                float step = (width - 4f) / Math.Max(code.Length, 1);
                for (int i = 0; i < code.Length; i++)
                    g.DrawString(code[i].ToString(), font, Brushes.DarkBlue, 2 + i * step, rnd.Next(0, Math.Max(1, height / 6)));
                for (int i = 0; i < 40; i++) Image.SetPixel(rnd.Next(width), rnd.Next(height), Color.Gray);
                g.DrawRectangle(Pens.Gray, 0, 0, width - 1, height - 1);
            }
        }
    }
}
