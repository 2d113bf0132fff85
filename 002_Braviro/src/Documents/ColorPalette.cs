/*
 * Builds two static colour tables when the type is first used: six brand colours and 53 shades.
 * Shades 0 and 1 are fixed, 2 to 6 reuse brand colours 1, 4, 3, 5 and 2, and 7 to 52 are generated
 * from a fixed number table. For each generated shade, one channel is boosted, every channel is
 * squared, the channels are scaled against a brightness ceiling, and 30 is added.
 */
using System.Drawing;

namespace Documents {
    /// <summary>
    /// Colour palettes for the touch buttons.
    /// </summary>
    internal static class ColorPalette {
        static Color[] CreateBrandColors() {
            Color[] b = new Color[6];
            b[0] = Color.Black;
            b[1] = Color.FromArgb(209, 156, 7);
            b[2] = Color.FromArgb(102, 45, 145);
            b[3] = Color.FromArgb(41, 171, 226);
            b[4] = Color.FromArgb(140, 198, 63);
            b[5] = Color.FromArgb(241, 90, 36);
            return b;
        }
        static Color[] CreateShadeColors() {
            Color[] init_colors = new Color[53];

            init_colors[0] = Color.LightBlue;
            init_colors[1] = Color.White;

            int num_index = 0;

            init_colors[2] = BrandColors[1];
            init_colors[3] = BrandColors[4];
            init_colors[4] = BrandColors[3];
            init_colors[5] = BrandColors[5];
            init_colors[6] = BrandColors[2];

            for (int i_color = 7; i_color <= 52; i_color++) {
                // ic runs from 1 to 46 across the generated shades.
                int ic = i_color - 5 - 1;
                int[] titi = { 28, 76, 9, 50, 24, 69, 96, 36, 88, 76, 68, 31, 25, 82, 71, 71, 87, 11, 55, 61, 49, 83, 84, 99, 91, 54, 61, 45, 92, 84, 13, 50, 10, 88, 37, 6, 95, 18, 0, 81, 66, 32, 85, 25, 85, 84, 73, 28, 30, 11, 92, 28, 60, 44, 17, 45, 91, 10, 58, 69, 8, 50, 43, 4, 63, 17, 21, 37, 44, 64, 76, 68, 11, 74, 94, 16, 98, 59, 13, 7, 81, 32, 15, 80, 92, 85, 90, 65, 71, 92, 15, 85, 60, 30, 73, 16, 89, 81, 61, 68, 63, 36, 84, 65, 35, 23, 16, 86, 50, 0, 47, 31, 96, 51, 88, 76, 35, 63, 11, 78, 27, 55, 66, 0, 47, 31, 96, 51, 88, 76, 82, 71, 71, 87, 11, 55, 61, 49, 83, 96, 36, 88, 76, 68, 31, 25, 82, 71, 71, 87, 11, 59, 13, 7, 81, 32, 15, 80, 92, 85, 90, 65, 71, 92, 15, 85, 60, 30, 73, 16, 89, 81 };
                int[] rgb = new int[3];
                for (int k = 0; k < 3; k++) {
                    // num_index advances by three per shade, so each shade takes the next
                    // consecutive triple from the table. The 46 shades read the first 138 entries.
                    num_index++;
                    rgb[k] = titi[num_index - 1];
                }
                // Channel ic % 3 gets +100, and in odd groups of three the next channel also gets
                // +140. For example, ic = 4 gives i_rgb = 1, and 4 / 3 = 1 is odd, so rgb[2] also
                // gets +140.
                int i_rgb = ic % 3;
                rgb[i_rgb] += 100;
                if ((ic / 3) % 2 == 1) {
                    rgb[((i_rgb + 1) % 3)] += 140;
                }

                for (int j = 0; j < 3; j++) {
                    rgb[j] = rgb[j] * rgb[j];
                }

                int s = FenviNia.AppHelpers.MaxValue(rgb);

                // The ceiling alternates between 220 and 150 every six shades and drops by 25 for
                // each block of twelve. For example, ic = 13 gives 220 − 25 = 195, and ic = 46
                // gives 150 − 75 = 75.
                int max_ = ((ic / 6) % 2 == 1 ? 150 : 220);
                max_ -= (ic / 12) * 25;

                for (int j = 0; j < 3; j++) {
                    // Each squared channel is multiplied by max_ and divided by s. A channel equal
                    // to s becomes exactly max_.
                    rgb[j] = rgb[j] * max_ / s;
                }

                // The channel order is reversed: rgb[2] becomes red and rgb[0] becomes blue. The
                // +30 sets a floor for every channel.
                init_colors[i_color] = Color.FromArgb(30 + rgb[2], 30 + rgb[1], 30 + rgb[0]);
            }

            return init_colors;
        }

        /// <summary>
        /// Must be declared above ShadeColors, because static initializers run in textual order and
        /// CreateShadeColors reads BrandColors. Swapping the two would leave BrandColors null at
        /// that point.
        /// </summary>
        internal static Color[] BrandColors = CreateBrandColors();
        internal static Color[] ShadeColors = CreateShadeColors();
    }

}
